/*
 * Raises Pressed when Escape, which Unity reports for the Android back key, is released; Zenject
 * calls Tick once per frame to poll for it.
 */
using System;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.BackButton
{
	public class BackButtonAndroidProvider: IBackButtonInput, ITickable
	{
		public event EventHandler Pressed;

		public void Tick()
		{
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				OnPressed();
			}
		}

		protected virtual void OnPressed()
		{
			var handler = Pressed;
			if (handler != null) handler(this, EventArgs.Empty);
		}
	}
}
