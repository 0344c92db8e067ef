/*
 * Request to start a private room with a code; ToString prints null when the code is missing.
 */
namespace Assets.Scripts.Domain
{
	[System.Serializable]
	internal class StartPrivateRoomRequest
	{
		public string RoomCode { get; set; }

		public override string ToString()
		{
			return string.Format("RoomCode: {0}", RoomCode ?? "null");
		}
	}
}
