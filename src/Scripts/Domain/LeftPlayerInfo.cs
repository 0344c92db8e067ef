/*
 * A player who left, and whether they left by disconnecting.
 */
namespace Assets.Scripts.Domain
{
	public class LeftPlayerInfo
	{
		public string PlayerId { get; set; }
		public bool Disconnected { get; set; }
	}
}
