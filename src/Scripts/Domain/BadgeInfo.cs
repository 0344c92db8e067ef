/*
 * Holds a badge name and a count for that badge.
 */
using Newtonsoft.Json;

namespace Assets.Scripts.Domain
{
	[System.Serializable]
	public class BadgeInfo
	{
		public string BadgeName { get; set; }
		public int Count { get; set; }
	}
}
