/*
 * Session start reply: the ping interval in seconds and the server's UTC time as a long.
 */
namespace Assets.Scripts.Domain
{
	public class StartSessionAck
	{
		public int PingIntervalSec { get; set; }
		public long CurrentServerTimeUTC { get; set; }
	}
}
