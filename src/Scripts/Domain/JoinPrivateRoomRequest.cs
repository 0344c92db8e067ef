/*
 * Request to join a private room by code; ToString prints null when the code is missing.
 */
namespace Assets.Scripts.Domain
{
	[System.Serializable]
	public class JoinPrivateRoomRequest
	{
		public string RoomCode { get; set; }

		public override string ToString()
		{
			return string.Format("RoomCode: {0}", RoomCode ?? "null");
		}
	}
}
