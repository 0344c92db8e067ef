/*
 * Turns game and UI events into analytics calls. The constructor subscribes to events from the
 * back-button service, the game controller and the game process controller, and each handler
 * passes the relevant id or data to AnalyticsService. Screen entries are recognised by the id of
 * the newly registered back-button handler. For the not-enough-coins, not-enough-gems and
 * disconnect screens, the previous handler's id is passed along as the source.
 */
using System;
using Assets.Scripts.BackButton;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.Scenes.MainGame;

namespace Assets.Scripts.Analytics
{
	public class UserFlowEventTracker
	{
		private readonly AnalyticsService _analyticsService;
		private readonly IBackButtonService _backButtonService;
		private readonly IGameController _gameController;
		private readonly IGameProcessController _gameProcessController;

		/// <summary>
		/// All tracking is wired up here. No handler is removed anywhere in the class, so the
		/// subscriptions last as long as the services hold them.
		/// </summary>
		public UserFlowEventTracker(AnalyticsService analyticsService, IBackButtonService backButtonService, IGameController gameController, IGameProcessController gameProcessController)
		{
			_analyticsService = analyticsService;

			_backButtonService = backButtonService;
			_backButtonService.HandlerRegistered += OnBackButtonHandlerRegistered;

			_gameController = gameController;
			_gameController.StartingGame += OnStartingGame;
			_gameController.RepeatGameSelected += OnRepeatGameSelected;
			_gameController.ArenaHelpActivated += OnArenaHelpActivated;
			// Lobby entry is tracked here, and also in OnBackButtonHandlerRegistered for the
			// "lobby" id.
			_gameController.LobbyActivated += OnLobbyActivated;

			_gameProcessController = gameProcessController;
			_gameProcessController.PowerUpShopActivated += OnPowerUpShopActivated;
		}

		private void OnLobbyActivated(object sender, EventArgs e)
		{
			_analyticsService.TrackEnteredLobbyScreen();
		}

		private void OnPowerUpShopActivated(object sender, PowerUpArgs e)
		{
			// Passes the inner PowerUp value from the event's PowerUp object.
			_analyticsService.TrackEnteredInGamePowerUpShop(e.PowerUp.PowerUp);
		}

		private void OnArenaHelpActivated(object sender, ArenaSelectedArgs e)
		{
			_analyticsService.TrackEnteredArenaRulesScreen(e.Arena.Info.Id);
		}

		private void OnBackButtonHandlerRegistered(object sender, BackButtonHandlerEventArgs e)
		{
			// Nothing is tracked when no handler is current.
			if (e.Current == null)
				return;

			// The id is matched exactly; ids that are not listed fall through without tracking
			// anything.
			switch (e.Current.BackButtonHandlerId)
			{
				case "not_enough_coins":
                    // Previous may be null, and ?. then passes a null source.
                    _analyticsService.TrackEnteredNotEnoughCoinsScreen(e.Previous?.BackButtonHandlerId);
					break;

				case "not_enough_gems":
                    _analyticsService.TrackEnteredNotEnoughGemsScreen(e.Previous?.BackButtonHandlerId);
					break;
                
				case "tile_shop":
                    _analyticsService.TrackEnteredCollectionsScreen();
                    break;
				
                case "settings":
                    _analyticsService.TrackEnteredSettingsScreen();
                    break;
				
                case "profile":
                    _analyticsService.TrackEnteredProfileScreen();
                    break;
				
                // Both free-coins ids record the same screen event.
                case "free_coins_not_ready":
                case "free_coins_is_ready":
                    _analyticsService.TrackEnteredFreeCoinsScreen();
                    break;

				case "connection_lost":
                    _analyticsService.TrackEnteredDisconnectDialog(e.Previous?.BackButtonHandlerId);
                    break;
				
                case "help":
                    _analyticsService.TrackEnteredHelpScreen();
                    break;
				
                case "start":
                    _analyticsService.TrackEnteredWelcomeScreen();
                    break;
				
                case "lobby":
                    _analyticsService.TrackEnteredLobbyScreen();
                    break;
                
                case "quests":
                    _analyticsService.TrackEnteredQuestsScreen();
                    break;
                
                case "achievements":
                    _analyticsService.TrackEnteredAchievementsScreen();
                    break;
			}
		}

		private void OnStartingGame(object sender, StartingGameArgs e)
		{
			// Match starts and rematches are tracked with the same ArenaId from StartingGameArgs,
			// but under different events.
			_analyticsService.TrackGameStartMatch(e.ArenaId);
		}

		private void OnRepeatGameSelected(object sender, StartingGameArgs e)
		{
			_analyticsService.TrackGameRematch(e.ArenaId);
		}
	}
}
