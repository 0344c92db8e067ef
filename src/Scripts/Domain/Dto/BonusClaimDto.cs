/*
 * Reply to a bonus claim: the granted resource and the next claim time.
 */
using System;
using Assets.Scripts.Domain.Dto.Resources;

namespace Assets.Scripts.Domain.Dto
{
	[Serializable]
	public class BonusClaimDto
	{
		public ConsumableResource Bonus { get; set; }
		public DateTime NextTime { get; set; }
		public DateTime CurrentTime { get; set; }
		
		/// <summary>
		/// Negative once NextTime is before CurrentTime; both times come from the same reply.
		/// </summary>
		public TimeSpan TimeToBonus => NextTime - CurrentTime;
	}
}
