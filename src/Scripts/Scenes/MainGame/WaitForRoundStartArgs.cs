/*
 * Event data carrying the description of the round being waited on, set once by the constructor.
 */
using Assets.Scripts.Domain;
using System;

namespace Assets.Scripts.Scenes.MainGame
{
	public class WaitForRoundStartArgs : EventArgs
	{
		public RoundDescription RoundDescription { get; private set; }

		public WaitForRoundStartArgs(RoundDescription roundDescription)
		{
			RoundDescription = roundDescription;
		}
	}
}
