/*
 * Heartbeat payload; ToString prints EMPTY for a null or empty payload, so a log line always shows
 * something.
 */
namespace Assets.Scripts.Domain.Dto
{
	[System.Serializable]
	public class HeartBeatData
	{
		public string Payload { get; set; }

		public override string ToString()
		{
			return string.IsNullOrEmpty(Payload) ? "EMPTY" : Payload;
		}
	}
}
