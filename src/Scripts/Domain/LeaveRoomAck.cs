/*
 * Answer to a leave-room request, saying whether leaving is allowed.
 */
namespace Assets.Scripts.Domain
{
	public class LeaveRoomAck
	{
		public bool Allowed { get; set; }
	}
}
