/*
 * Asks for game state by arena id; ToString prints null when the id is unset.
 */
namespace Assets.Scripts.Domain
{
	public class RequestGameStateParams
	{
		public string ArenaId { get; set; }

		public override string ToString()
		{
			return string.Format("ArenaId: {0}", ArenaId ?? "null");
		}
	}
}
