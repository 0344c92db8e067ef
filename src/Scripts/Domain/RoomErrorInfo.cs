/*
 * Text description of a room error.
 */
namespace Assets.Scripts.Domain
{
	[System.Serializable]
	public class RoomErrorInfo
	{
		public string Description { get; set; }
	}
}
