/*
 * A level change from PrevLevel to NewLevel, with the reward granted for it.
 */
using Assets.Scripts.Domain;

namespace Assets.Scripts.Domain.Dto.Resources
{
	public class LevelUpDto
	{
		public ConsumableResource Reward { get; set; }
		public int PrevLevel { get; set; }
		public int NewLevel { get; set; }
	}
}
