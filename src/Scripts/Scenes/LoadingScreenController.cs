/*
 * Shows and hides the Loading dialog in response to app, login, restore and game-flow events. The
 * dialog goes up when the application starts, when a login starts and when the app itself pauses.
 * It comes down when the lobby activates, when a pre-round countdown begins, when a search,
 * playoff or game state is restored, and when a login is canceled or fails for a player already
 * logged in. It keeps no state; each event maps directly to one Show or Close call.
 */
using System;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.Lobby;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.UI;
using Assets.Scripts.Utils;

namespace Assets.Scripts.Scenes
{
    public class LoadingScreenController : IDisposable
    {
        private readonly DialogManager _dialogManager;
        private readonly IGameController _gameController;
        private readonly IGameProcessController _gameProcessController;
        private readonly ProfileManager _profileManager;
        private readonly IAuthService _authService;
        private readonly IGameStateSyncProvider _syncProvider;
        private readonly IPauseStateProvider _pauseStateProvider;

        public LoadingScreenController
        (
            DialogManager dialogManager, 
            IGameController gameController,
            IGameProcessController gameProcessController, 
            ProfileManager profileManager, 
            IAuthService authService,
            IGameStateSyncProvider syncProvider,
            IPauseStateProvider pauseStateProvider
        )
        {
            _dialogManager = dialogManager;
            _pauseStateProvider = pauseStateProvider;
            _syncProvider = syncProvider;
            _authService = authService;
            _profileManager = profileManager;
            _gameController = gameController;
            _gameProcessController = gameProcessController;

            // Every subscription here has a matching removal in Dispose; adding a handler means
            // adding both.
            _pauseStateProvider.ApplicationPause += OnPause;
            _syncProvider.GameProcessRestoring += OnGameProcessRestoring;
            _syncProvider.PlayerSearchRestoring += OnSearchRestoring;
            _syncProvider.PlayoffRestoring += OnPlayoffRestoring;
            _profileManager.LoginStarted += OnLoginStarted;
            _profileManager.LoginWithFacebookCanceled += OnLoginCanceled;
            _profileManager.LoginWithFacebookFailed += OnLoginCanceled;
            _profileManager.LoginWithGoogleFailed += OnLoginCanceled;
            _gameController.ApplicationStarted += OnApplicationStarted;
            _gameController.LobbyActivated += OnLobbyActivated;
            _gameProcessController.StartingPreRoundCountdown += OnStartingPreRoundCountdown;
        }

        public void Dispose()
        {
            _pauseStateProvider.ApplicationPause -= OnPause;
            _syncProvider.GameProcessRestoring -= OnGameProcessRestoring;
            _syncProvider.PlayerSearchRestoring -= OnSearchRestoring;
            _syncProvider.PlayoffRestoring -= OnPlayoffRestoring;
            _profileManager.LoginStarted -= OnLoginStarted;
            _profileManager.LoginWithFacebookCanceled -= OnLoginCanceled;
            _profileManager.LoginWithFacebookFailed -= OnLoginCanceled;
            _profileManager.LoginWithGoogleFailed -= OnLoginCanceled;
            _gameController.ApplicationStarted -= OnApplicationStarted;
            _gameController.LobbyActivated -= OnLobbyActivated;
            _gameProcessController.StartingPreRoundCountdown -= OnStartingPreRoundCountdown;
        }

        private void OnPause(object sender, ApplicationPauseArgs e)
        {
            // External pauses are ignored entirely; only the app's own pause shows the dialog.
            if (e.IsExternal)
            {
                return;
            }
            
            // Resuming does nothing here; the dialog stays up until one of the closing events
            // arrives.
            if (e.IsPause)
            {
                _dialogManager.Show(Dialog.Loading, null, null);
            }
        }

        private void OnGameProcessRestoring(object sender, GameStateReceivedArgs e)
        {
            // A game restored into PreRound keeps the dialog open; OnStartingPreRoundCountdown is
            // the other path that closes it.
            if (e.GameState.CurrentState != ClientGameState.PreRound)
            {
                _dialogManager.Close(Dialog.Loading);
            }
        }

        private void OnStartingPreRoundCountdown(object sender, EventArgs e)
        {
            _dialogManager.Close(Dialog.Loading);
        }

        private void OnSearchRestoring(object sender, EventArgs e)
        {
            _dialogManager.Close(Dialog.Loading);
        }

        private void OnPlayoffRestoring(object sender, PlayoffStateSyncArgs e)
        {
            _dialogManager.Close(Dialog.Loading);
        }
        
        private void OnLoginCanceled(object sender, EventArgs e)
        {
            // Facebook cancel, Facebook failure and Google failure share this handler; without a
            // logged-in player the dialog stays up.
            if (_authService.IsLoggedIn)
            {
                _dialogManager.Close(Dialog.Loading);
            }
        }

        private void OnLoginStarted(object sender, EventArgs e)
        {
            // Closed later by the lobby activating or, for a logged-in player, by a canceled or
            // failed login.
            _dialogManager.Show(Dialog.Loading);
        }

        private void OnLobbyActivated(object sender, EventArgs e)
        {
            _dialogManager.Close(Dialog.Loading);
        }
        private void OnApplicationStarted(object sender, EventArgs e)
        {
            // Shown at startup; nothing here closes it until one of the closing events fires, e.g.
            // LobbyActivated.
            _dialogManager.Show(Dialog.Loading);
        }
    }
}
