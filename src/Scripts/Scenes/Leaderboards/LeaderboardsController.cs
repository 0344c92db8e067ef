/*
 * Holds the current statistic, region scope and period, and turns each change into a leaderboard
 * request. Init, run by Zenject injection, subscribes to the service's data event, the view's
 * three change events and the close button, and OnDestroy removes the same subscriptions.
 * ShowHandler registers for the back button, shows the screen, pushes the current settings into
 * the view and asks for the first board. The reply arrives through LeaderboardDataAvailable, which
 * fills the view and unlocks it. CloseHandler, reached from the close button or the back key,
 * returns to the lobby and unregisters.
 */
using System;
using Assets.Scripts.BackButton;
using Assets.Scripts.Leaderboard.Model;
using Assets.Scripts.Leaderboard.Services;
using Assets.Scripts.Localization;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.Leaderboards
{
    /// <summary>
    /// Opens the leaderboard screen and feeds its view: each change of statistic, region or
    /// period asks the leaderboard service for that board, and the view stays locked until the
    /// board arrives.
    /// </summary>
    public class LeaderboardsController : MonoBehaviour, IBackButtonHandler
    {
        [SerializeField] private LeaderboardsView _view;
        [SerializeField] private Button _closeButton;

        private ILeaderboardService _leaderboardService;
        private IAuthService _authService;
        private IAsyncUserInfoProvider _userInfoProvider;
        private ILocalizationService _localizationService;
        private ScreenManager _screenManager;
        private IBackButtonService _backButtonService;

        /// <summary>
        /// These are the defaults for the first opening. The fields are not reset on later
        /// openings, so the screen reopens on the last statistic, scope and period chosen.
        /// </summary>
        private StatisticType _statisticType = StatisticType.Intelligence;
        /// <summary>
        /// True asks for the global board; false asks for the player's region.
        /// </summary>
        private bool _global = true;
        private PeriodType _period = PeriodType.All;

        public string BackButtonHandlerId
        {
            get { return "leaderboards"; }
        }

        [Inject]
        private void Init(
            ILeaderboardService leaderboardService,
            IAuthService authService,
            IAsyncUserInfoProvider userInfoProvider,
            ILocalizationService localizationService,
            ScreenManager screenManager,
            IBackButtonService backButtonService)
        {
            _leaderboardService = leaderboardService;
            _authService = authService;
            _userInfoProvider = userInfoProvider;
            _localizationService = localizationService;
            _screenManager = screenManager;
            _backButtonService = backButtonService;

            _leaderboardService.LeaderboardDataAvailable += OnLeaderboardDataAvailable;
            _view.OnStatisticTypeChangedEvent.AddListener(OnStatisticTypeChanged);
            _view.OnRegionChangedEvent.AddListener(OnRegionChanged);
            _view.OnPeriodChangedEvent.AddListener(OnPeriodChanged);
            _closeButton.onClick.AddListener(CloseHandler);
        }

        private void OnDestroy()
        {
            _leaderboardService.LeaderboardDataAvailable -= OnLeaderboardDataAvailable;
            _view.OnStatisticTypeChangedEvent.RemoveListener(OnStatisticTypeChanged);
            _view.OnRegionChangedEvent.RemoveListener(OnRegionChanged);
            _view.OnPeriodChangedEvent.RemoveListener(OnPeriodChanged);
            _closeButton.onClick.RemoveListener(CloseHandler);
        }

        /// <summary>
        /// Each opening drops the cached boards, so scores from games played since are shown;
        /// switching while the screen stays open is served from the cache.
        /// </summary>
        public void ShowHandler()
        {
            _backButtonService.Register(this);
            _screenManager.Show(GameScreen.Leaderboards);
            _leaderboardService.ClearCachedData();

            _view.SetParams(_authService.Token, _authService.IsGuest, GetLang(), GetRegion(), _statisticType, _global, _period);
            RequestData();
        }

        public void OnBackButtonPressed()
        {
            CloseHandler();
        }

        private void CloseHandler()
        {
            _screenManager.Show(GameScreen.Lobby);
            // The back handler is unregistered after the lobby is shown, whether closing came from
            // the close button or the back key.
            _backButtonService.UnRegister(this);
        }

        /// <summary>
        /// A global board is asked for with an empty region.
        /// </summary>
        private void RequestData()
        {
            // The view is locked first, so that its controls stay locked until
            // OnLeaderboardDataAvailable unlocks it once the board arrives.
            _view.Lock();
            // With _global false and a region known, that region is sent. With no user info loaded
            // yet, GetRegion yields an empty string, which is the same request as a global one.
            _leaderboardService.GetLeaderboardData(GetLang(), _global ? string.Empty : GetRegion(), _statisticType, _period);
        }

        private void OnLeaderboardDataAvailable(object sender, LeaderboardInfoReceivedArgs e)
        {
            // Every reply from the service is shown, whichever request it answers.
            _view.SetData(e.Info);
            _view.Unlock();
        }

        // The view raises these also when SetParams sets its controls, with the values already
        // held here; those ask for nothing.
        private void OnStatisticTypeChanged(StatisticType statisticType)
        {
            if (_statisticType == statisticType)
            {
                return;
            }
            _statisticType = statisticType;
            RequestData();
        }

        private void OnRegionChanged(bool global)
        {
            if (_global == global)
            {
                return;
            }
            _global = global;
            RequestData();
        }

        private void OnPeriodChanged(PeriodType period)
        {
            if (_period == period)
            {
                return;
            }
            _period = period;
            RequestData();
        }

        private string GetLang()
        {
            // The user's dictionary serves as the language both in SetParams and in each request.
            return _localizationService.GetUserDictionary();
        }

        private string GetRegion()
        {
            // Until user info is loaded, or when it has no region, an empty string is used.
            return _userInfoProvider.UserInfo?.Region ?? string.Empty;
        }
    }
}
