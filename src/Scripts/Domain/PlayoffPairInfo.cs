/*
 * The players paired in a playoff match and that match's winner.
 */
namespace Assets.Scripts.Domain
{
	[System.Serializable]
	public class PlayoffPairInfo
	{
		public RoundUserInfo[] Users { get; set; }
		public RoundUserInfo Winner { get; set; }
	}
}
