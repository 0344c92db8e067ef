/*
 * Answers authentication queries with fixed values: a registered, logged-in guest bound to neither
 * Facebook nor Google, with a constant token. Every setter discards its value.
 */
namespace Assets.Scripts.Network
{

	public class FakeAuthService : IAuthService
	{
		public bool IsRegistered
		{
			get { return true; }
		}

		public bool IsGuest
		{
			get { return true; }
			set {}
		}

		public bool IsFacebookBound
		{
			get { return false; }
			set {}
		}

		public bool IsGoogleBound
		{
			get { return false; }
			set {}
		}

		public string Token
		{
			get { return "1"; }
			set {}
		}

		public bool IsLoggedIn
		{
			get { return true; }
			set {}
		}
	}

}
