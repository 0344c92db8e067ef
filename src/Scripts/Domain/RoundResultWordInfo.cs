/*
 * A scored word and the part of the round it came in.
 */
namespace Assets.Scripts.Domain
{
	[System.Serializable]
	public class RoundResultWordInfo
	{
		public RoundPart RoundPart { get; set; }
		public string Word { get; set; }
		public int Score { get; set; }
	}
}
