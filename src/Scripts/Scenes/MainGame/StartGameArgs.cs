/*
 * Event data carrying the description of a starting game, set once by the constructor.
 */
using Assets.Scripts.Domain;
using System;

namespace Assets.Scripts.Scenes.MainGame
{
	public class StartGameArgs : EventArgs
	{
		public GameDescription GameDescription { get; private set; }

		public StartGameArgs(GameDescription gameDescription)
		{
			GameDescription = gameDescription;
		}
	}
}
