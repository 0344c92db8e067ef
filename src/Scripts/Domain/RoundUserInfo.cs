/*
 * A round participant; IsGuest matches Guest case-sensitively and throws on a null nickname.
 */
namespace Assets.Scripts.Domain
{
	public class RoundUserInfo
	{
		public string PlayerId { get; set; }
		public string Nickname { get; set; }
		public string AvatarUrl { get; set; }

		public bool IsGuest => Nickname.Contains("Guest");
	}
}
