/*
 * Answers authentication queries with fixed values: a registered, logged-in guest with no Facebook
 * or Google link, whose token is the id passed to the constructor.
 */
using Assets.Scripts.Network;

namespace Assets.Scenes.Test
{
    public class FakeSpecializedAuth : IAuthService
    {
        private readonly string _id;

        public FakeSpecializedAuth(string id)
        {
            _id = id;
        }

        public bool IsRegistered
        {
            get
            {
                return true;
            }
        }

        public bool IsGuest
        {
            get
            {
                return true;
            }
            // Every setter discards its value, so each getter keeps returning its constant or the
            // constructor's id.
            set
            {
            }
        }

        public bool IsFacebookBound
        {
            get
            {
                return false;
            }
            set
            {
                
            }
        }

        public bool IsGoogleBound
        {
            get
            {
                return false;
            }
            set
            {
                
            }
        }

        public string Token
        {
            get
            {
                // A null id gives a null token.
                return _id;
            }
            set
            {
                
            }
        }

        public bool IsLoggedIn
        {
            get
            {
                return true;
            }
            set
            {
                
            }
        }
    }
}
