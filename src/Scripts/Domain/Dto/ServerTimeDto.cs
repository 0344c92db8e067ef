/*
 * Carries the server's current UTC time.
 */
using System;

namespace Assets.Scripts.Domain.Dto
{
	[System.Serializable]
	public class ServerTimeDto
	{
		public DateTime CurrentUtcTime { get; set; }
	}
}
