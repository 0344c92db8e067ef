/*
 * A player's money, plus a count for each power-up type.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Domain
{
	[Serializable]
	public class PlayerInventory
	{
		public Money UserMoney { get; set; }
		public Dictionary<PowerUp, int> PowerUps { get; set; }
	}
}
