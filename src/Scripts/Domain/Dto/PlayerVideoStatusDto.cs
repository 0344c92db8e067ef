/*
 * Video bonus status: the bonus granted, an impression cap, and the next time it is available.
 */
using System;
using Assets.Scripts.Domain.Dto.Resources;
using Newtonsoft.Json;

namespace Assets.Scripts.Domain.Dto
{
	[Serializable]
	public class PlayerVideoStatusDto
	{
		/// <summary>
		/// Json.NET throws during deserialization when Bonus is missing or null.
		/// </summary>
		[JsonProperty(Required = Required.Always)]
		public ConsumableResource Bonus { get; set; }
		public int ImpressionCap { get; set; }
		public DateTime NextTime { get; set; }
		public DateTime CurrentTime { get; set; }
		
		public TimeSpan TimeToBonus => NextTime - CurrentTime;
	}
}
