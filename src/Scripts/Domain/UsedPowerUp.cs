/*
 * A power-up used in a game; ToString starts with the runtime type name.
 */
namespace Assets.Scripts.Domain
{
	public class UsedPowerUp
	{
		public string GameId { get; set; }
		public PowerUp PowerUp { get; set; }

		public override string ToString()
		{
			return string.Format("{0}: {1} (gid={2})", GetType().Name, PowerUp, GameId);
		}

	}
}
