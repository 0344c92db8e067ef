/*
 * Switches between full-screen views, each keyed by a GameScreen value. Showing one hides every
 * registered view using the hide time, then shows the requested view using the show time. The
 * table is filled in Awake from serialized references, so Show only works after Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.UI.Utils;

namespace Assets.Scripts.UI
{
    public class ScreenManager : MonoBehaviour
    {
        [Header("Times")]
        [SerializeField]
        private float _showTime = 1f;
        [SerializeField]
        private float _hideTime = 0.5f;


        [Header("Screens")]

        [SerializeField]
        private ShowHideView _lobbyCanvas;
        [SerializeField]
        private ShowHideView _gameCanvas;
        [SerializeField]
        private ShowHideView _resultCanvas;
        [SerializeField]
        private ShowHideView _tileSetsCanvas;
        [SerializeField]
        private ShowHideView _tilesCanvas;
        [SerializeField]
        private ShowHideView _searchCanvas;
        [SerializeField]
        private ShowHideView _playoffSearchCanvas;
        [SerializeField]
        private ShowHideView _replayCanvas;
        [SerializeField]
        private ShowHideView _shopCanvas;
        [SerializeField]
        private ShowHideView _leaderboardsCanvas;
        [SerializeField]
        private ShowHideView _canvasQuests;


        /// <summary>
        /// Awake adds all eleven entries. Dictionary.Add throws if the same key is added twice.
        /// </summary>
        private readonly Dictionary<GameScreen, ShowHideView> _screens = new Dictionary<GameScreen, ShowHideView>();




        void Awake()
        {
            _screens.Add(GameScreen.Lobby, _lobbyCanvas);
            _screens.Add(GameScreen.Game, _gameCanvas);
            _screens.Add(GameScreen.Result, _resultCanvas);
            _screens.Add(GameScreen.TileSets, _tileSetsCanvas);
            _screens.Add(GameScreen.Tiles, _tilesCanvas);
            _screens.Add(GameScreen.Search, _searchCanvas);
            _screens.Add(GameScreen.PlayoffSearch, _playoffSearchCanvas);
            _screens.Add(GameScreen.Replay, _replayCanvas);
            _screens.Add(GameScreen.Shop, _shopCanvas);
            _screens.Add(GameScreen.Leaderboards, _leaderboardsCanvas);
            _screens.Add(GameScreen.Quests, _canvasQuests);
        }


        private void HideAll()
        {
            foreach (var canvas in _screens.Values)
                canvas.Hide(_hideTime);
        }


        /// <summary>
        /// A screen whose object is already active is left alone, so repeated calls do not replay
        /// the transition. A GameScreen value missing from the table throws KeyNotFoundException.
        /// HideAll also runs on the target view itself just before it is shown.
        /// </summary>
        public void Show(GameScreen screen)
        {
            if (_screens[screen].gameObject.activeSelf)
            {               
                return;
            }

            HideAll();
            _screens[screen].Show(_showTime);
        }
    }
}
