/*
 * Drives a collections screen through a Stateless state machine with four modes: inactive, the
 * list of tile sets, the tiles of one set, and a brief closing mode. Button clicks and the public
 * methods only fire string triggers. The entry and exit actions of each mode do the work: they
 * switch the shown screen, set the title, toggle the help button and the bottom and money panels,
 * and unregister from the back-button service on close. Init must run before any trigger is fired,
 * because it builds the machine. Show(tile) opens the tiles of the tile's category and scrolls to
 * that tile's page, keeping the anchor collider off until the scroll ends.
 */
using Assets.Scripts.BackButton;
using I2.Loc;
using Stateless;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Domain.Extensions;
using TMPro;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine;
using UnityEngine.Events;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Utils;
using Zenject;

namespace Assets.Scripts.Scenes.Collections
{
    public class CollectionController : MonoBehaviour, IBackButtonHandler
    {
        [SerializeField]
        ShowHideAnimationHelper _bottomPanelAnimator;

        [SerializeField]
        ShowHideAnimationHelper _moneyPanelAnimator;

        [SerializeField]
        TextMeshProUGUI  _screenTitleText;

        [SerializeField]
        Button  _helpButton;

        [SerializeField]
        GameObject  _helpButtonHolder;

        [SerializeField]
        TileResourceFilter _filter;

        [SerializeField]
        HorizontalScrollSnap _scroller;

        [SerializeField]
        Collider2D _tileActionAnchor;

        [SerializeField]
        Button _closeTileSetButton;

        [SerializeField]
        Button _closeTilesButton;

        [SerializeField]
        Button _backButton;

        /// <summary>
        /// Starts in Inactive and is created in ConfigureStateMachine. Firing a trigger that the
        /// current mode does not permit throws, which is Stateless's default for unhandled
        /// triggers.
        /// </summary>
        private StateMachine<ScreenMode, string>    _stateMachine;
        /// <summary>
        /// SelectSet writes this before it fires SET_SELECTED, so the Tiles entry action titles the
        /// screen with the new set. SELECTED_TILES reuses whatever id is still stored here.
        /// </summary>
        private string                              _selectedTileSetId;
        private TileSetIdToTileSetNameMapper        _idToTileSetNameMapper;
        private IBackButtonService                  _backButtonService;
        private INewContentWatcher                  _newContentWatcher;
        private ScreenManager                       _screenManager;
        private DialogManager                       _dialogManager;

        /// <summary>
        /// PlayerPrefs flag that marks the help dialog as already shown. Once the key exists,
        /// entering the tile-set mode no longer opens help by itself.
        /// </summary>
        private const string TILES_HELP_VISITED_PREFS_KEY = "tiles_help_visited";

        public string BackButtonHandlerId
        {
            get { return "tile_shop"; }
        }

        [Inject]
        public void Init(
            TileSetIdToTileSetNameMapper setNameMapper,
            IBackButtonService backButtonService,
            INewContentWatcher newContentWatcher,
            ScreenManager screenManager,
            DialogManager dialogManager)
        {
            _backButtonService              = backButtonService;
            _idToTileSetNameMapper          = setNameMapper;
            _newContentWatcher              = newContentWatcher;
            _screenManager                  = screenManager;
            _dialogManager                  = dialogManager;

            // Both close buttons fire SCENE_IS_CLOSING, which only TileSet and Tiles permit.
            _closeTileSetButton.onClick.AddListener(CloseHandler);
            _closeTilesButton.onClick.AddListener(CloseHandler);
            _backButton.onClick.AddListener(OnBackButtonPressed);
            _helpButton.onClick.AddListener(HelpHandler);

            // The machine is built here, so every method that fires a trigger needs injection to
            // have run first; before that, _stateMachine is null.
            ConfigureStateMachine();
        }

        void OnDestroy()
        {
            _closeTileSetButton.onClick.RemoveListener(CloseHandler);
            _closeTilesButton.onClick.RemoveListener(CloseHandler);
            _backButton.onClick.RemoveListener(OnBackButtonPressed);
            _helpButton.onClick.RemoveListener(HelpHandler);
        }

        private void ConfigureStateMachine()
        {
            _stateMachine = new StateMachine<ScreenMode, string>(ScreenMode.Inactive);

            // From Inactive, SET_SELECTED goes straight to a set's tiles, which Show(tile) relies
            // on. SCENE_IS_LOADED opens the set list instead.
            _stateMachine.Configure(ScreenMode.Inactive)
                .Permit(ScreenTransitionTriggers.SCENE_IS_LOADED, ScreenMode.TileSet)
                .Permit(ScreenTransitionTriggers.SET_SELECTED, ScreenMode.Tiles);

            _stateMachine.Configure(ScreenMode.TileSet)
                .OnEntry(() =>
                {
                    _screenManager.Show(GameScreen.TileSets);
                    _screenTitleText.text = ScriptLocalization.collections_title_tilesset;
                    _helpButtonHolder.SetActive(true);
                    _helpButton.interactable = true;

                    // First visit only. The flag is written before the click is invoked, so
                    // entering this mode again later does not reopen the dialog.
                    if (!PlayerPrefs.HasKey(TILES_HELP_VISITED_PREFS_KEY))
                    {
                        PlayerPrefs.SetInt(TILES_HELP_VISITED_PREFS_KEY, 1);
                        // Invokes the button's onClick, so HelpHandler and any other listener on
                        // the button run.
                        _helpButton.onClick.Invoke();
                    }
                })
                .OnExit(() =>
                {
                    _helpButtonHolder.SetActive(false);
                    _helpButton.interactable = false;
                })
                .Permit(ScreenTransitionTriggers.SET_SELECTED, ScreenMode.Tiles)
                .Permit(ScreenTransitionTriggers.SELECTED_TILES, ScreenMode.Tiles)
                .Permit(ScreenTransitionTriggers.BACK_PRESSED, ScreenMode.CloseScene)
                .Permit(ScreenTransitionTriggers.SCENE_IS_CLOSING, ScreenMode.CloseScene);

            _stateMachine.Configure(ScreenMode.Tiles)
                .OnEntry(() =>
                {
                    _screenManager.Show(GameScreen.Tiles);
                    // The mapper throws ArgumentOutOfRangeException for any id it does not know. A
                    // SELECTED_TILES fired before any SelectSet leaves the id null, which also
                    // throws here.
                    _screenTitleText.text = _idToTileSetNameMapper.GetTitleById(_selectedTileSetId);

                    _helpButtonHolder.SetActive(false);
                    _helpButton.interactable = false;

                    _bottomPanelAnimator.Show();
                    _moneyPanelAnimator.Show();
                })
                .OnExit(() =>
                {
                    _bottomPanelAnimator.Hide();
                    _moneyPanelAnimator.Hide();

                    // Runs on every way out of the tiles, whether back to the set list or into
                    // closing, so the new-content status is refreshed each time.
                    _newContentWatcher.UpdateContentStatus();
                })
                .Permit(ScreenTransitionTriggers.SCENE_IS_LOADED, ScreenMode.TileSet)
                .Permit(ScreenTransitionTriggers.BACK_PRESSED, ScreenMode.TileSet)
                .Permit(ScreenTransitionTriggers.SCENE_IS_CLOSING, ScreenMode.CloseScene);

            // A brief mode: its entry action at once fires SCENE_CLOSED and ends in Inactive. From
            // Inactive, Show or Show(tile) can open the screen again.
            _stateMachine.Configure(ScreenMode.CloseScene)
                .OnEntry(() =>
                {
                    // Undoes the Register done by Show or Show(tile).
                    _backButtonService.UnRegister(this);
                    _screenManager.Show(GameScreen.Lobby);
                    _stateMachine.Fire(ScreenTransitionTriggers.SCENE_CLOSED);
                })
                .Permit(ScreenTransitionTriggers.SCENE_CLOSED, ScreenMode.Inactive);
        }

        private void HelpHandler()
        {
            _dialogManager.Get(Dialog.TilesHelp)
                .Show();
        }

        /// <summary>
        /// One-shot listener: it removes itself at the first scroll end, then turns the anchor
        /// collider back on.
        /// </summary>
        private void OnIntialPageSelected(int page)
        {
            _scroller.OnSelectionChangeEndEvent.RemoveListener(OnIntialPageSelected);
            _tileActionAnchor.enabled = true;
        }

        private void CloseHandler()
        {
            _stateMachine.Fire(ScreenTransitionTriggers.SCENE_IS_CLOSING);
        }

        #region API

        public void SelectTiles()
        {
            // From the set list, back to the tiles of the set selected last.
            _stateMachine.Fire(ScreenTransitionTriggers.SELECTED_TILES);
        }

        /// <summary>
        /// Opens the set list. Only Inactive and Tiles permit SCENE_IS_LOADED.
        /// </summary>
        public void Show()
        {
            _backButtonService.Register(this);
            _stateMachine.Fire(ScreenTransitionTriggers.SCENE_IS_LOADED);
        }

        public void Show(TileResourceDto tile)
        {
            // A null tile changes nothing, not even the back-button registration.
            if (tile == null)
            {
                return;
            }

            _backButtonService.Register(this);
            // Switches to the tile's category first, so the scroll below happens on the tiles
            // screen with that set filtered.
            SelectSet(tile.Category);

            // Stays off while the scroller moves to the target page; OnIntialPageSelected turns it
            // back on when the scroll ends.
            _tileActionAnchor.enabled = false;

            int orderId =tile.GetOrderId();
            // Order ids are 1-based and the scroller pages are 0-based: an order id of 3 goes to
            // page 2. Order ids of 0 or below skip the jump, and the anchor is re-enabled at once.
            if (orderId > 0)
            {
                _scroller.OnSelectionChangeEndEvent.AddListener(OnIntialPageSelected);
                _scroller.GoToScreen(orderId - 1);
            }
            else
            {
                _tileActionAnchor.enabled = true;
            }
        }

        /// <summary>
        /// The id is stored before the trigger fires because the Tiles entry action reads it for
        /// the title. The filter category is set after the mode has changed.
        /// </summary>
        public void SelectSet(string setId)
        {
            _selectedTileSetId      = setId;
            _stateMachine.Fire(ScreenTransitionTriggers.SET_SELECTED);
            _filter.Category        = setId;
        }

        #endregion

        /// <summary>
        /// Modes of the screen machine: Inactive means not shown, and CloseScene only passes
        /// through on the way back to Inactive.
        /// </summary>
        private enum ScreenMode
        {
            Inactive,
            TileSet,
            Tiles,
            CloseScene
        }

        public void OnBackButtonPressed()
        {
            _stateMachine.Fire(ScreenTransitionTriggers.BACK_PRESSED);
        }

        /// <summary>
        /// Trigger names are plain strings; they only need to be distinct from one another.
        /// </summary>
        private class ScreenTransitionTriggers
        {
           public const string SELECTED_TILES    = "selected_tiles";
           public const string SET_SELECTED      = "selected_set";
           public const string BACK_PRESSED      = "back_pressed";
           public const string SCENE_IS_LOADED   = "scene_is_loaded";
           public const string SCENE_IS_CLOSING  = "scene_is_closing";
           public const string SCENE_CLOSED      = "scene_closed";
        }
    }
}
