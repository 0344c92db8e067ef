/*
 * Auth stub for an unregistered guest who is not logged in or bound to Facebook or Google, with an
 * empty token. Every setter discards its value.
 */
using Assets.Scripts.Network;

namespace Assets.Scenes.Test
{
    public class UnregisteredAuthServiceMock : IAuthService
    {
        public bool IsRegistered => false;
        public bool IsGuest { get => true; set { } }
        public bool IsFacebookBound { get => false; set { } }
        public bool IsGoogleBound { get => false; set { } }
        public string Token { get => string.Empty; set { } }
        public bool IsLoggedIn { get => false; set { } }
    }
}
