/*
 * Loads the player's profile and changes the nickname through the web service. The last received
 * profile is kept in memory. UserInfoAvailable treats it as current for 60 seconds of game time,
 * and a failed fetch re-sends it instead of registering an error. A server-side profile update is
 * requested at most once per local calendar day, tracked by a date string in PlayerPrefs. Profiles
 * arrive through Received, and a nickname change raises UserNameChanged with no data.
 */
using System;
using System.Globalization;
using Assets.Scripts.Configuration;
using Assets.Scripts.Domain;
using Assets.Scripts.Errors;
using Assets.Scripts.Errors.Exceptions;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Utils;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Network.DataProviders
{
    public class UserInfoProvider : IAsyncUserInfoProvider, IApiDataProvider
    {
        public event EventHandler<UserInfoReceivedArgs> Received;
        /// <summary>
        /// Initialised with an empty delegate, so it can be invoked without a null check even when
        /// nothing is subscribed.
        /// </summary>
        public event Action UserNameChanged = delegate { };

        public UserInfo UserInfo { get; private set; }
        public bool UserInfoAvailable
        {
            // Time.time counts seconds since startup. Example: a profile received at 100 s is
            // available until just before 160 s. A receipt at exactly 0 never counts, because
            // _timeReceived must be above zero.
            get { return UserInfo != null && _timeReceived > 0f && Time.time - _timeReceived < EXPIRATION_TIME; }
        }

        public DateTime LastUpdated
        {
            get
            {
                DateTime result;
                // The date is stored as month/day/year in the invariant culture. When the key is
                // missing, the default string parses to year 1, which is earlier than any real
                // day.
                if (DateTime.TryParseExact(PlayerPrefs.GetString("PlayerProfileLastUpdated", "01/01/0001"), "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                {
                    return result;
                }
                // Reached when the stored text does not match the format.
                return DateTime.MinValue;
            }
            set
            {
                PlayerPrefs.SetString("PlayerProfileLastUpdated", value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
            }
        }

        private float _timeReceived;
        private const float EXPIRATION_TIME = 60.0f;

        private readonly AsyncProcessor _asyncProcessor;
        private readonly IErrorService _errorService;
        private readonly IBuildConfig _buildConfig;
        private readonly IAuthService _authService;


        public UserInfoProvider(AsyncProcessor asyncProcessor, IErrorService errorService, IBuildConfig buildConfig, IAuthService authService)
        {
            _asyncProcessor = asyncProcessor;
            _errorService = errorService;
            _buildConfig = buildConfig;
            _authService = authService;
        }

        public void PostUserName(string name)
        {
            var request = new ChangeNameRequest
            {
                identityId = _authService.Token,
                nickname = name
            };
            string postData = JsonConvert.SerializeObject(request);
            string url = $"{_buildConfig.WebServicesBaseUrl}/user/nickname";


            GameWebRequest webRequest = GameWebRequest.Post(url, postData, null, _buildConfig);
            _asyncProcessor.StartCoroutine(webRequest.StartRequest(() =>
            {
                Debug.Log("User name changed");
                // Only this success path raises an event; a failure is just logged.
                UserNameChanged();
            }, (ex) =>
                {
                    Debug.LogException(ex);
                }));
        }

        public void GetUserProfile(bool update = false)
        {
            if (update)
            {
                // DateTime.Today is the local date. Once an update has succeeded today, later
                // calls with update true send false until the date changes.
                if (LastUpdated >= DateTime.Today.Date)
                {
                    update = false;
                }
            }

            // bool.ToString gives "True" or "False", and ToLower turns that into the query value
            // "true" or "false".
            string url = $"{_buildConfig.WebServicesBaseUrl}/user/profile?identityId={_authService.Token}&updateProfile={update.ToString().ToLower()}";
            GameWebRequest request = GameWebRequest.Get(url, null, _buildConfig);
            _asyncProcessor.StartCoroutine(request.StartRequest<UserInfo>(
                (userInfo) =>
                {
                    _timeReceived = Time.time;
                    UserInfo = userInfo;
                    // The lambda reads update after the daily check above, so LastUpdated moves
                    // only when the server was actually asked to update.
                    if (update)
                        LastUpdated = DateTime.Today;
                    OnReceived(new UserInfoReceivedArgs(UserInfo));
                },
                (ex) =>
                {
                    Debug.LogException(ex);
                    // A previously loaded profile is re-sent even when its 60-second window has
                    // passed.
                    if (UserInfo != null)
                    {
                        OnReceived(new UserInfoReceivedArgs(UserInfo));
                    }
                    else
                    {
                        _errorService.RegisterError(ex, true);
                    }
                }));
        }

        protected virtual void OnReceived(UserInfoReceivedArgs e)
        {
            var handler = Received;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Json.NET serializes this class with its public field names as the JSON keys.
        /// </summary>
        public class ChangeNameRequest
        {
            public string identityId;
            public string nickname;
        }
    }

    public class UserInfoReceivedArgs : EventArgs
    {
        public UserInfo UserInfo { get; private set; }

        public UserInfoReceivedArgs(UserInfo userInfo)
        {
            UserInfo = userInfo;
        }
    }
}
