using UnityEngine;

namespace Assets.Scripts.Network
{
    /// <summary>
    /// The player's sign-in state, kept in PlayerPrefs so the same player comes back on the next start. A player is
    /// registered once a token is kept, and a guest while no Facebook or Google account is bound.
    /// </summary>
    public class AuthService : IAuthService
    {
        private const string TokenKey = "AuthToken";
        private const string IsLoggedInKey = "AuthIsLoggedIn";
        private const string IsFacebookBoundKey = "AuthIsFacebookBound";
        private const string IsGoogleBoundKey = "AuthIsGoogleBound";

        public bool IsRegistered
        {
            get { return !string.IsNullOrEmpty(Token); }
        }

        public bool IsGuest
        {
            get { return !IsFacebookBound && !IsGoogleBound; }
        }

        public bool IsFacebookBound
        {
            get { return GetFlag(IsFacebookBoundKey); }
            set { SetFlag(IsFacebookBoundKey, value); }
        }

        public bool IsGoogleBound
        {
            get { return GetFlag(IsGoogleBoundKey); }
            set { SetFlag(IsGoogleBoundKey, value); }
        }

        public string Token
        {
            get { return PlayerPrefs.GetString(TokenKey, null); }
            set
            {
                PlayerPrefs.SetString(TokenKey, value);
                PlayerPrefs.Save();
            }
        }

        public bool IsLoggedIn
        {
            get { return GetFlag(IsLoggedInKey); }
            set { SetFlag(IsLoggedInKey, value); }
        }

        private static bool GetFlag(string key)
        {
            return PlayerPrefs.GetInt(key, 0) == 1;
        }

        private static void SetFlag(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
}
