// What the engine stand-in's fill rule cannot know about the scenes (ref/HOST.md §1.2, §3, §7.2): which installers
// and objects a scene has, where the standalone objects sit, and the few fields a designer set by hand.
// Classes are named, not referenced, so the host builds whatever part of the game is compiled.
using System.Collections.Generic;

namespace Host
{
    internal sealed class SceneSpec
    {
        public SceneSpec(bool hasScreens, string[] installers, params string[] behaviours)
        {
            HasScreens = hasScreens;
            Installers = installers;
            Behaviours = behaviours;
        }

        // Whether the standalone objects of the main scene's screens are created (Placements).
        public bool HasScreens { get; private set; }

        // Which of those objects' groups (the parent's name in Placements) are created; null: all of them.
        public string[] Screens { get; set; }

        // The bindings its classes need that its installers do not make (ImpliedInstaller).
        public string[] Bindings { get; set; }

        // What earlier runs left in PlayerPrefs on the device when the scene starts.
        public Dictionary<string, string> Prefs { get; set; }

        // A service's method ("Contract.Method") that the scene calls once it is built.
        public string StartCall { get; set; }

        // MonoInstallers (each on its own root object) and plain Installer<T>s, in the order they are filled.
        public string[] Installers { get; private set; }

        // MonoBehaviours of a test scene, each on its own root object.
        public string[] Behaviours { get; private set; }
    }

    internal static class SceneTable
    {
        private static readonly string[] MainInstallers =
        {
            "ScreenInstaller", "ServicesInstaller", "AudioInstaller", "LogInstaller", "AnalyticsInstaller",
            "DictionariesLogicInstaller", "ResourceSystemInstaller", "LobyShopInstaller", "ShopItemsCreatorInstaller",
            "ArenaViewInstaller", "CollectionInstaller", "SyncStateProviderInstaller", "MainSceneComponentsInstaller",
            "TimeLinersInstaller", "MainGameInstaller", "LobbyInstaller",
        };

        // The offline game: MainGameDebugInstaller with its profile fake and game state mock stands in for the bindings of
        // LobbyInstaller and MainGameInstaller it repeats, so those two stay out, as does SyncStateProviderDebugInstaller
        // (it binds the same mock a second time). Its game and result screens get the installers and, taken one by one
        // from LobbyInstaller and MainGameInstaller as they bind them, the bindings their classes need (ImpliedInstaller).
        // The game's dialogs (ScreenInstaller's DialogManager holds them all) bring in the shop and the sign-in ones.
        private static readonly SceneSpec Offline = new SceneSpec(true, new[]
        {
            "ScreenInstaller", "ServicesInstaller", "DictionariesLogicInstaller", "ResourceSystemInstaller",
            "LobyShopInstaller", "ShopItemsCreatorInstaller", "MainSceneComponentsInstaller", "TimeLinersInstaller",
            "SkinSystemInstaller", "MainGameDebugInstaller",
        })
        {
            Screens = new[] { "_gameCanvas", "_resultCanvas" },
            // An earlier run of the main scene left the language it stored on its first start (which reloads the
            // scene), the arena cache and the player's pick (TestUtils' arenas).
            Prefs = new Dictionary<string, string>
            {
                { "userDictionaryKey", "en" },
                { "Arenas", TestUtilsJson("Arenas", "{{\"Data\":{0},\"ExpirationDate\":\"9999-12-31T00:00:00Z\"}}") },
                { "LastSelectedArenaId", "arena_id_1" },
            },
            // The arenas are read from that cache, as the main scene's game data load does.
            StartCall = "IArenaResourceDataProvider.GetArenaResources",
            Bindings = new[]
            {
                // MainGameInstaller's bindings that MainGameDebugInstaller does not repeat.
                "IIntellectEvaluator>IntellectEvaluator", "IBonusCharDataProvider>BonusCharProvider",
                "IHelpEventHandler>HelpDataProvider", "AddTimeDataProvider", "IShowOpponentWordProvider>ShowWordProvider",
                "IPowerUpPackProvider>PowerUpProviderPack", "ICharScoreProvider>CharScoreProvider",
                "IWordDefinitionProvider>WordDefinitionProvider",
                // LobbyInstaller's.
                "IAuthenticationProvider>AuthenticationProvider", "IAuthService>AuthService", "ProfileManager>ProfileManager",
                "FbBinder>FbBinder", "GoogleBinder>GoogleBinder", "ErrorService", "BackButtonAndroidProvider",
                "+GameDataLoader", "IRealMoneyStoreService>RealMoneyStoreService",
                "IRealMoneyStoreReceiptValidator>RealMoneyStoreReceiptValidator", "IStoreCheckoutProvider>StoreCheckoutProvider",
                "IUserAchievementsService>UserAchievementsService", "IUserAchievementsProvider>UserAchievementsProvider",
                "+LongOperationService", "LevelUpService", "IPauseStateProvider>PauseStateProvider", "BackButtonService",
                "IPowerUpsMonitor>PowerUpsMonitor", "UserPowerupsInfoProvider", "+ConnectionLostHandler",
                "INativeSharingService>NativeSharingService", "MoneyChecker>MoneyChecker",
                "ISearchScreenDataProvider>SearchScreenDataProvider", "ConnectionManager",
                "IServerTimeProvider>ServerTimeProvider", "ISpecialOfferProvider>SpecialOfferProvider",
                "IRewardedActionProvider>RewardedActionProvider", "IChatMessageDataProvider>ChatMessageDataProvider",
                "IChatService>ChatService",
            },
        };

        // GameStateReceiverTestInstaller's receiver needs IConnectionManager and IGameController, its client IAuthService:
        // those three as LobbyInstaller binds them, and what they need in turn (LobbyInstaller's, ResourceSystemInstaller's
        // and LobyShopInstaller's bindings).
        private static readonly SceneSpec GameState = new SceneSpec(false, new[] { "GameStateReceiverTestInstaller" },
            "GetGameStateSyncTest")
        {
            Bindings = new[]
            {
                "IAuthService>AuthService", "ConnectionManager", "IGameController>GameController", "ErrorService",
                "IPauseStateProvider>PauseStateProvider", "+GameDataLoader", "+ConnectionLostHandler",
                "IAsyncUserInfoProvider>UserInfoProvider", "IUserAchievementsService>UserAchievementsService",
                "IUserAchievementsProvider>UserAchievementsProvider", "IServerTimeProvider>ServerTimeProvider",
                "IResourceService>ResourceService", "IArenaResourceDataProvider>ArenaResourceProvider",
                "ITileResourcesDataProvider>TileResourcesDataProvider", "IShopDataProvider>ShopDataProvider",
            },
        };

        public static readonly Dictionary<string, SceneSpec> Scenes = new Dictionary<string, SceneSpec>
        {
            { "main", new SceneSpec(true, MainInstallers) },
            { "bots", new SceneSpec(true, With(MainInstallers, "BotInstaller")) },
            { "debug", Offline },
            { "heartbeat", new SceneSpec(false, new[] { "HeartBeatTestInstaller" }, "HeartBeatTest") },
            { "maintenance", new SceneSpec(false, new[] { "MaintenanceTestInstaller" }, "MaintenanceTest") },
            { "gamestate", GameState },
            // The other harness components of src/Scenes/Test, on the main scene whose services they call.
            {
                "harness", new SceneSpec(true, MainInstallers, "CharButtonTest", "FbServiceTest", "GameWebRequestTest",
                    "HelpBonusTest", "LevelUpMessageBoxTest", "LongOperationServiceTest", "MixerTest", "ShopItemsUpdater",
                    "SimpleTimerTest", "StatisticTest", "TimeLineDetectorTest", "UserInfoUpdater")
            },
        };

        // One object per scene: the parent object (found by name) each class is created under, in this order.
        // A serialized field of one of these classes points at that one object (§7.2 D).
        public static readonly string[][] Placements =
        {
            // Always active, out of the screens: the app's start, the tiles' creator and the store of the tiles that the
            // collection's filter does not show (TilesCreator finds the tiles' views there while their screen is hidden).
            new[] { "Boot", "AppStarter", "TilesCreator", "TilesCreator._contentRoot", "ScrollSnapContentFilterBase._contentRoot" },
            new[]
            {
                "_lobbyCanvas", "LobbyController", "UserAchievementsController",
                "SpecialOffersController", "CarouselPlayButton", "LobbyButtonsController",
                "MoneyViewController", "ArenaRulesController", "CitiesButtonController", "CoinsForVideoController",
                "FreeCoinsController", "InviteFriendsController", "ShareInviteFriendsController", "LevelUpController",
                "ProfileController", "RewardedActionController", "RewardedVideoButtonView", "CollectionsNewContentView",
                // The header's count of one power-up (its _powerUp left at the first, extra time).
                "PowerupsAmountView",
                "ContentReadyController", "PlayWithFriendsController", "QuestsController._openButton",
                // The lobby's buttons that open the shop on its coins or gems section.
                "ShopController._showOnSoftButton", "ShopController._showOnHardButton",
            },
            // Always active, so that their coroutines run to the end whatever screen shows: the popups' queue, and the
            // carousel's filler after LevelUpController (the Boot object's behaviours are injected after the screens'),
            // whose injection makes the resource availability service listen first.
            new[] { "Boot", "PopupQueueController", "ArenasCreator" },
            new[]
            {
                "_gameCanvas", "GameTimer", "CharSetController", "WordController", "PlayersInitializer",
                "BonusAddTimeController", "BonusCharController", "BonusHelpController", "BonusShowWordController",
                "CrownController", "BottomButtonsController", "CorrectEffect", "IncorrectEffect", "WordScoreCounter",
                "WordCheckerSfx", "TimerColor", "TimerImage", "TimerRoundCircle", "ImageFiller", "PlayoffGameController",
                "PowerUpPackLocalizator", "GameSkinLoader", "PreRoundHandler._roundNum",
                // The power-ups' buy boxes share one not-enough-money box beside them (inside one, it hides with it).
                "BuyBonusMessageBox.NotEnoughMoney",
            },
            // The round's stages (TimeLinersInstaller's handlers) stay on their installer's object, always active: they
            // start coroutines before their screen shows.
            new[] { "_resultCanvas", "RoundResultController", "GameResultController", "PlayoffResultController", "WordDefinitionController" },
            new[] { "_searchCanvas", "SearchOpponentsController" },
            new[] { "_playoffSearchCanvas", "PlayoffSearchOpponentsController" },
            new[] { "_replayCanvas", "ReplayController" },
            new[] { "_shopCanvas", "ShopController", "ShopLoaderMonitor", "ShopItemsCreatorInstaller._parent" },
            new[] { "_tileSetsCanvas", "CollectionController" },
            new[]
            {
                "_tilesCanvas", "TileActionButtonController", "CollectionController._scroller", "TilesCreator._scrollSnap",
                "ScrollSnapContentFilterBase._scrollSnap", "CollectionController._closeTilesButton",
            },
            new[] { "_leaderboardsCanvas", "LeaderboardsController", "LeaderboardsView" },
            new[] { "_canvasQuests", "QuestsController" },
            new[]
            {
                "_dialogManager", "SettingsDialogView", "NewAchievementDialogView", "NewContentDialogView",
                "LevelUpDialogView", "SpecialOfferDialogView", "MaintenanceIsInProgressDialogView",
                "MaintenanceNotificationDialogView", "ShouldBeUpdatedDialog", "PreloaderController",
            },
            new[]
            {
                "SettingsDialogView", "AudioSettingsController._sfxButton", "AudioSettingsController._musicButton",
                "SocialBindingButtonsController",
            },
            // Always active: its Start applies the saved sound and music settings at the app's start.
            new[] { "Boot", "AudioSettingsController" },
            new[] { "_localizationDialog", "LocalizationSettingsController" },
            new[] { "_fullTutorialDialog", "HelpPaginatorController" },
        };

        // The class the scene held behind a field (a subclass of its type, or an object carrying a component of it).
        public static readonly Dictionary<string, string> Classes = new Dictionary<string, string>
        {
            { "MainSceneComponentsInstaller._addTime", "BonusAddTimeController" },
            { "MainSceneComponentsInstaller._bonusChar", "BonusCharController" },
            { "MainSceneComponentsInstaller._help", "BonusHelpController" },
            { "MainSceneComponentsInstaller._showWords", "BonusShowWordController" },
            { "DialogManager._commonErrorDialog", "CommonErrorDialogView" },
            { "DialogManager._connectFacebookDialog", "ConnectFacebookDialogView" },
            { "DialogManager._followFacebookDialog", "FacebookFollowDialogView" },
            { "DialogManager._inviteFriendsDialog", "InviteFriendsDialogView" },
            { "DialogManager._exitGameDialog", "ExitGameDialogView" },
            { "DialogManager._notEnoughtMoneyDialog", "NotEnoughtMoneyDialogView" },
            { "DialogManager._questHelpDialog", "QuestHelpDialogView" },
            { "DialogManager._joinPrivateTableDialog", "JoinPrivateTableDialogView" },
            { "DialogManager._wordDefinitionDialog", "WordDefinitionDialogView" },
            { "DialogManager._profileDialog", "ProfileDialogView" },
            { "DialogManager._arenaRulesDialog", "ArenaRulesDialogView" },
            { "DialogManager._achievementsDialog", "AchievementsDialogView" },
            { "DialogManager._enterNameDialog", "EnterNameDialogView" },
            { "DialogManager._playWithFriendsDialog", "PlayWithFriendsDialogView" },
            // Timers whose countdown the player reads.
            { "SearchOpponentsController._timerController", "SimpleTimerCountdownView" },
            { "ReplayController._timerController", "SimpleTimerCountdownView" },
            { "RoundResultController._timerController", "SimpleTimerCountdownView" },
            { "GameResultController._timerController", "SimpleTimerCountdownView" },
        };

        // Fields that point at a component of their own object.
        public static readonly HashSet<string> Self = new HashSet<string>
        {
            "MessageBoxBase._showHideView", "IconTextButton.Button", "SimpleTimerCountdownView._timer",
            "SimpleTimerTickSfx._timer",
        };

        // Fields that point at one shared object (slot name); the first field asked creates it.
        public static readonly Dictionary<string, string> Shared = new Dictionary<string, string>
        {
            { "ArenasCreator._arenasScrollSnap", "arenas" },
            { "LobbyController._arenasScroller", "arenas" },
            { "CarouselPlayButton._scrollSnap", "arenas" },
            { "CollectionController._scroller", "tiles" },
            { "TilesCreator._scrollSnap", "tiles" },
            { "ScrollSnapContentFilterBase._scrollSnap", "tiles" },
            { "CollectionController._filter", "tileFilter" },
            { "TilesCreator._filter", "tileFilter" },
            { "CharSetController._bonusChar", "bonusChar" },
            { "PreRoundHandler._bonusCharController", "bonusChar" },
            { "TilesCreator._contentRoot", "tileContent" },
            { "ScrollSnapContentFilterBase._contentRoot", "tileContent" },
            // The playoff's central panel: an object of its own (the rule would point it at the playoff screen around it).
            { "PlayoffSearchOpponentsController._centralUserShowHide", "centralUser" },
            { "JoinPrivateTableDialogView._tableNumberController", "tableNumber" },
            { "DigitsController._tableNumerController", "tableNumber" },
            // The free-coins button: the view greys it out at the video cap, the controller plays the video on a click.
            { "CoinsForVideoController._claimButton", "videoButton" },
            { "RewardedVideoButtonView._button", "videoButton" },
        };

        // Prefabs: kept inactive out of the scene; the value is the component the object carries.
        public static readonly Dictionary<string, string> Prefabs = new Dictionary<string, string>
        {
            { "ArenaViewInstaller._arenaViewPrefab", "GameView" },
            { "CharFactory._charPrefab", "CharController" },
            { "ShopItemsCreatorInstaller._softViewPrefab", "ShopItemSoftView" },
            { "ShopItemsCreatorInstaller._hardViewPrefab", "ShopItemHardView" },
            { "ShopItemsCreatorInstaller._powerUpViewPrefab", "ShopItemPowerupView" },
            { "InviteFriendsDialogView._friendEntryPrefab", "FriendEntryView" },
            { "LeaderboardsView._leaderboardEntryPrefab", "LeaderboardEntryView" },
            // A tile: TileResourceView in a child, with the collider the carousel's trigger finds.
            { "TilesCreator._prefab", "TileResourceView,TileNewContentView,Collider2D" },
        };

        // The power-ups whose buy boxes show the packs' texts (PowerUpPackLocalizator._powerups), in PowerUp's order.
        public static readonly string[] PackTexts =
        {
            "BonusAddTimeController", "BonusCharController", "BonusHelpController", "BonusShowWordController",
        };

        // Fields whose objects sit inside another field's object of the same owner, which shows and hides them; "" is
        // an object of the owner's own, where the fill rule would point the field back at an enclosing one of its type.
        public static readonly Dictionary<string, string> Inside = new Dictionary<string, string>
        {
            { "PlayoffResultController._playerViews", "_gameViewAnimationHelper" },
            { "PlayoffResultController._playerResultDescriptionText", "_gameResultDescriptionAnimationHelper" },
            // The game result: the podium, the bottom panel's buttons with the rematch's, which shows while its
            // countdown runs.
            { "GameResultController._playerViews", "_gameViewAnimationHelper" },
            { "GameResultController._backButton", "_bottomPanelAnimation" },
            { "GameResultController._shareButton", "_bottomPanelAnimation" },
            { "GameResultController._repeatHelper", "_bottomPanelAnimation" },
            { "GameResultController._repeatButton", "_repeatHelper" },
            // The round result's standings, round number and word, and the achievement toast's view.
            { "RoundResultController._playerRoundStatView", "_roundViewAnimationHelper" },
            { "RoundResultController._roundNumText", "_roundViewAnimationHelper" },
            { "RoundResultController._wordPanel", "_roundViewAnimationHelper" },
            { "RoundResultController._wordText", "_wordPanel" },
            { "RoundResultController._achievementView", "_achievementToastAnimation" },
            // The playoff panel's texts (a GameObject, which the controller shows in the playoff's games only).
            { "PlayoffGameController._tourNumberText", "_panelGO" },
            { "PlayoffGameController._prizeAmountText", "_panelGO" },
            // The badge's message inside a player view of the playoff result (hiding it would hide the views).
            { "ExtraPointController._messageAnimationHelper", "" },
        };

        // Objects hidden once the scene's objects are awake, until their owner shows them: the results' views and the
        // playoff panel.
        public static readonly HashSet<string> Hidden = new HashSet<string>
        {
            "PlayoffResultController._gameViewAnimationHelper", "PlayoffResultController._gameResultDescriptionAnimationHelper",
            "GameResultController._gameViewAnimationHelper", "GameResultController._bottomPanelAnimation",
            "GameResultController._repeatHelper", "RoundResultController._roundViewAnimationHelper",
            "RoundResultController._achievementToastAnimation", "PlayoffGameController._panelGO",
        };

        // Array lengths (§7.2 E).
        public static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
        {
            { "PlayersInitializer._playerViews", 3 },
            { "SearchOpponentsController._players", 3 },
            { "ReplayController._players", 4 },
            { "GameResultController._playerViews", 4 },
            { "RoundResultController._playerRoundStatView", 4 },
            { "PlayerRoundStatView._wordInfoes", 5 },
            { "PlayerRoundStatView._cumulativeModeWords", 5 },
            { "PlayoffSearchOpponentsController._startSearchPlayers", 8 },
            // The bracket: four quarter-finals, two semi-finals, the final; a stage game's two players and their rounds.
            { "PlayoffSearchOpponentsController._playoffPlayersPair", 7 },
            { "PlayoffResultController._playerViews", 2 },
            { "PlayoffResultPlayerView._roundResultText", 3 },
            { "PlayoffResultPlayerView._scoreRoundResultText", 3 },
            { "OpponentWordController.Chars", 10 },
            { "CorrectEffect.Ghosts", 10 },
            { "IncorrectEffect.Ghosts", 10 },
            { "ArenaDifficultyView._marks", 3 },
            // Indexed by SpecialOfferType (3) or ShopItemType (6).
            { "SpecialOfferButtonView._panelSprites", 3 },
            { "SpecialOfferButtonView._iconSprites", 3 },
            { "OfferBackgroundView._backgroundTextures", 3 },
            { "OfferBackgroundView._headerTextures", 3 },
            { "OfferBackgroundView._cornerSprites", 3 },
            { "OfferBonusView._sprites", 6 },
            { "SpecialOfferView._offerItemViews", 3 },
            { "QuestsController._dailyQuestCards", 3 },
            // Achievement slots: the profile's latest ones, and the dialog's views indexed by the server's order.
            { "ProfileDialogView._achievementViews", 3 },
            { "AchievementsDialogView._gradedAchievementViews", 20 },
            { "AchievementsDialogView._regularAchievementViews", 28 },
        };

        // Numbers and strings set in the scene (§7.2 F).
        public static readonly Dictionary<string, object> Values = new Dictionary<string, object>
        {
            { "SimpleTimerCountdownView._formatString", "{0}" },
            { "GhostAnimationBase.Duration", 0.3f },
            { "ProgressBar._maxValue", 1 },
            { "HelpWordView._scoreMultiplier", 1 },
            // The harness scene's inspector values: the words to check and mix, and a game state to parse.
            { "HelpBonusTest._wordToCheck", "STONE" },
            { "MixerTest.Word", "STONE" },
            { "TimeLineDetectorTest.JsonState", TestUtilsJson("GameState", "{0}") },
            // The lobby's rewarded action opens the follow-us dialog (Dialog.FollowFacebook).
            { "RewardedActionController.ActionId", "facebook_follow" },
            // The power-ups' icons, one per PowerUp value, in its order.
            { "PowerUpView.PowerUps", OnePerValue("Assets.Scripts.UI.Utils.PowerUpDescription, Game", "PowerUp", 4) },
        };

        // Static labels of the scene (marks drawn as pictures), so `show` can tell them.
        public static readonly Dictionary<string, string> Labels = new Dictionary<string, string>
        {
            { "CharController._enterMark", "ENTER" },
            { "CharController._lockMark", "LOCKED" },
            // The rules' reward: gems in a playoff, coins otherwise.
            { "ArenaRulesView._betHardRewardGO", "GEMS" },
            { "ArenaRulesView._betSoftRewardGO", "COINS" },
        };

        // The one screen shown when the scene starts (§7.2 G). The other screens are hidden once their objects have
        // awoken (ReplayController builds its state machine in Awake, and hears every search); dialogs start inactive.
        public const string FirstScreen = "_lobbyCanvas";

        // One of TestUtils' data as JSON, put into a format.
        private static string TestUtilsJson(string property, string format)
        {
            System.Type utils = System.Type.GetType("Assets.Scripts.Test.TestUtils, Game");
            return string.Format(format, Newtonsoft.Json.JsonConvert.SerializeObject(utils.GetProperty(property).GetValue(null)));
        }

        // An array of plain scene data whose enum field holds each element's index.
        private static object OnePerValue(string className, string field, int count)
        {
            System.Type type = System.Type.GetType(className);
            System.Array array = System.Array.CreateInstance(type, count);
            for (int i = 0; i < count; i++)
            {
                object item = System.Activator.CreateInstance(type);
                type.GetField(field).SetValue(item, System.Enum.ToObject(type.GetField(field).FieldType, i));
                array.SetValue(item, i);
            }
            return array;
        }

        private static string[] With(string[] names, string added)
        {
            List<string> result = new List<string>(names);
            result.Add(added);
            return result.ToArray();
        }
    }
}
