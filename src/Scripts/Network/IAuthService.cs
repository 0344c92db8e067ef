/*
 * Auth state: read-only registered and guest flags, plus settable social bindings, token and login
 * flag.
 */
namespace Assets.Scripts.Network
{
    public interface IAuthService
    {
        bool IsRegistered { get; }

        bool IsGuest { get; }

        bool IsFacebookBound { get; set; }

        bool IsGoogleBound { get; set; }

        string Token { get; set; }

        bool IsLoggedIn { get; set; }
    }
}
