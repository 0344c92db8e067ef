/*
 * A player in a game, with their soft bet, nickname, avatar and id.
 */
namespace Assets.Scripts.Domain
{
	public class GamePlayerInfo
	{
		public int BetSoft { get; set; }
		public string Nickname { get; set; }
		public string AvatarUrl { get; set; }
		public string PlayerId { get; set; }

		/// <summary>
		/// Case-sensitive substring test; it throws when Nickname is null, whereas ToString prints
		/// EMPTY in that case.
		/// </summary>
		public bool IsGuest => Nickname.Contains("Guest");

		public override string ToString()
		{
			return string.Format("{0} ({1}) Bet = {2}, Ava = {3}", Nickname ?? "EMPTY", PlayerId ?? "EMPTY", BetSoft, AvatarUrl ?? "EMPTY");
		}

	}
}
