/*
 * Next bonus time and the server's current time; TimeToBonus subtracts them.
 */
using System;

namespace Assets.Scripts.Domain.Dto
{
	[Serializable]
	public class BonusNextTimeDto
	{
		public DateTime NextTime { get; set; }
		public DateTime CurrentTime { get; set; }
		
		public TimeSpan TimeToBonus => NextTime - CurrentTime;
	}
}
