/*
 * Links the signed-in account to Facebook and back. Bind returns at once if the stored
 * last-updated day is today or later. Otherwise it waits for Facebook initialization if needed,
 * logs in, and asks the authentication provider to bind the Facebook token to the current auth
 * token. A successful bind stores the returned token and marks the account bound. Outcomes are
 * reported through Bound, BindFailed or BindCanceled, each of which first detaches the login and
 * bind handlers. Unbind clears the bound flag, logs out of Facebook when logged in, and raises
 * Unbound.
 */
namespace Assets.Scripts.Scenes.Start
{
    using System;
    using System.Globalization;
    using Assets.Scripts.Network;
    using Assets.Scripts.Network.DataProviders;
    using Zenject;

    public class FbBinder
    {
        public event EventHandler Bound;

        public event EventHandler BindFailed;

        public event EventHandler BindCanceled;

        public event EventHandler Unbound;

        /// <summary>
        /// Stored as a date-only string in MM/dd/yyyy with the invariant culture, so the time of
        /// day is dropped; a missing or unparsable value reads as DateTime.MinValue. Example: a
        /// value saved earlier today reads back as midnight today, which equals DateTime.Today and
        /// makes Bind go straight to Bound.
        /// </summary>
        public DateTime LastUpdated
        {
            get
            {
                return DateTime.TryParseExact(
                    UnityEngine.PlayerPrefs.GetString("FacebookTokenLastUpdated", "01/01/0001"),
                    "MM/dd/yyyy",
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.None,
                    out var lastUpdated) ? lastUpdated : DateTime.MinValue;
            }
            set
            {
                UnityEngine.PlayerPrefs.SetString(
                    "FacebookTokenLastUpdated",
                    value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
            }
        }

        private readonly FbService _fbService;

        private readonly IAuthenticationProvider _authenticationProvider;

        private readonly IAuthService _authService;

        private readonly IAsyncUserInfoProvider _userInfoProvider;

        public FbBinder(
            FbService fbService,
            IAuthenticationProvider authenticationProvider,
            IAuthService authService,
            IAsyncUserInfoProvider userInfoProvider)
        {
            this._fbService = fbService;
            this._authenticationProvider = authenticationProvider;
            this._authService = authService;
            this._userInfoProvider = userInfoProvider;
        }

        private void OnFacebookBound(object sender, TokenReceivedArgs args)
        {
            // An error or an empty token starts a Facebook logout before BindFailed is raised.
            if (args.IsError || string.IsNullOrEmpty(args.Token))
            {
                this._fbService.StartLogout();
                UnityEngine.Debug.LogFormat(
                    "FbBinder: bind failed, is error ={0}, token is null = {1} ",
                    args.IsError,
                    args.Token == null);

                this.OnBindFailed();
                return;
            }

            this._authService.Token = args.Token;
            this._authService.IsFacebookBound = true;
            UnityEngine.Debug.Log("FbBinder has update token");

            // Resets the user info provider's LastUpdated to DateTime.MinValue, as Unbind also
            // does.
            this._userInfoProvider.LastUpdated = DateTime.MinValue;

            this.OnBound();
        }

        private void OnLoginResult(object sender, FbLoginArgs e)
        {
            UnityEngine.Debug.Log("FbBinder: login finished");
            // Success is judged by IsLoggedIn rather than by the reported result; when not logged
            // in, only a Canceled result maps to BindCanceled and every other result maps to
            // BindFailed.
            if (this._fbService.IsLoggedIn)
            {
                this.DoBind();
                return;
            }

            if (e.LoginResult == FbService.FbLoginResult.Canceled)
            {
                this.OnBindCanceled();
            }
            else
            {
                this.OnBindFailed();
            }
        }

        public void Bind()
        {
            if (this.LastUpdated >= DateTime.Today)
            {
                this.OnBound();
                return;
            }

            UnityEngine.Debug.Log("FbBinder: start binding...");
            if (!this._fbService.IsLoggedIn)
            {
                // Before initialization the login waits for the Initialized event, and
                // NotInitialized reports BindFailed.
                if (!this._fbService.IsInitialized)
                {
                    this._fbService.Initialized += (object sender, EventArgs args) =>
                    {
                        this.Login();
                    };

                    this._fbService.NotInitialized += (object sender, EventArgs args) =>
                    {
                        this.OnBindFailed();
                    };
                }
                else
                {
                    this.Login();
                }

                return;
            }

            this.DoBind();
        }

        private void DoBind()
        {
            UnityEngine.Debug.LogFormat(
                "FbBinder: start use token receiver to bind. AuthToken is null = {0}",
                this._authService.Token == null);

            // The handler is attached before BindFacebook is called, so a result raised during the
            // call is not missed; the same order is used for LoginFinished in Login.
            this._authenticationProvider.FacebookBound += this.OnFacebookBound;
            this._authenticationProvider.BindFacebook(this._fbService.Token, this._authService.Token);
        }

        private void Login()
        {
            UnityEngine.Debug.Log("FbBinder: start login");
            this._fbService.LoginFinished += this.OnLoginResult;
            this._fbService.StartLogin();
        }

        /// <summary>
        /// Each bind outcome calls this, so a later Bind does not leave two copies of a handler
        /// attached.
        /// </summary>
        private void Unsubscribe()
        {
            if (this._fbService != null)
            {
                this._fbService.LoginFinished -= this.OnLoginResult;
            }

            if (this._authenticationProvider != null)
            {
                this._authenticationProvider.FacebookBound -= this.OnFacebookBound;
            }
        }

        protected virtual void OnBound()
        {
            this.Unsubscribe();
            this.Bound?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnBindFailed()
        {
            this.Unsubscribe();
            this.BindFailed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnBindCanceled()
        {
            this.Unsubscribe();
            this.BindCanceled?.Invoke(this, EventArgs.Empty);
        }

        public void Unbind()
        {
            UnityEngine.Debug.Log("FbBinder: start unbinding...");
            this._authService.IsFacebookBound = false;
            this._userInfoProvider.LastUpdated = DateTime.MinValue;

            // When logged in, Unbound waits for the Logout event; OnLogout detaches itself first,
            // so it fires once per Unbind.
            if (this._fbService.IsLoggedIn)
            {
                this._fbService.Logout += this.OnLogout;
                this._fbService.StartLogout();
            }
            else
            {
                this.OnUnbound();
            }
        }

        private void OnLogout(object sender, EventArgs e)
        {
            this._fbService.Logout -= this.OnLogout;
            this.OnUnbound();
        }

        protected virtual void OnUnbound()
        {
            this.Unbound?.Invoke(this, EventArgs.Empty);
        }
    }
}
