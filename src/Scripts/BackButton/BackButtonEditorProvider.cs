/*
 * Lets a click on an on-screen button raise the same Pressed event as the back key. The button is
 * 200 by 20 pixels and sits in the bottom-right corner.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.BackButton
{
	public class BackButtonEditorProvider : MonoBehaviour, IBackButtonInput
	{
		public event EventHandler Pressed;

		protected virtual void OnPressed()
		{
			var handler = Pressed;
			if (handler != null) handler(this, EventArgs.Empty);
		}

		void OnGUI()
		{
			if (GUI.Button(new Rect(Screen.width - 200, Screen.height - 20, 200, 20), "BACK BUTTON"))
			{
				OnPressed();
			}
		}
	}
}
