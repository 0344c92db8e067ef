/*
 * Asks to leave the game and arena named by these ids.
 */
namespace Assets.Scripts.Domain
{
	public class LeaveRoomRequest
	{
		public string GameId { get; set; }
		public string ArenaId { get; set; }
	}
}
