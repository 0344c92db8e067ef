/*
 * Resource id, with a lock flag and the level that unlocks it.
 */
namespace Assets.Scripts.Domain
{
	[System.Serializable]
	public class ResourceInfo
	{
		public string Id { get; set; }
		public bool IsLocked { get; set; }
		public int UnlockLevel { get; set; }
	}
}
