/*
 * Shows a hint panel while an opponent search runs and swaps in random localized hints when the
 * next button is pressed. Init subscribes to the search start and stop events and to the
 * game-cancel event. Start shows either a fixed private-arena hint or a random numbered one, and
 * stop and cancel hide the panel. The next button hides the current text, waits nextHintDelay
 * seconds, then shows a new random hint that differs from the last one. OnDestroy removes every
 * subscription that Init and Start add.
 */
using System.Collections;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using I2.Loc;
using System;

namespace Assets.Scripts.Scenes.SearchOpponents {
    public class HintController : MonoBehaviour {
        public float nextHintDelay = 0.5f;
        /// <summary>
        /// Hint terms are built by formatting this string with the drawn index; the default
        /// "hint_{0}" with index 7 gives the term "hint_7".
        /// </summary>
        public string textTermFormat = "hint_{0}";

        /// <summary>
        /// Hint indexes are drawn from 1 to hintCount inclusive, so the terms hint_1 through
        /// hint_12 must exist for the default value.
        /// </summary>
        public int hintCount = 12;

        [SerializeField]
        private CanvasGroup _hintPanel;
        [SerializeField]
        private ShowHideAnimationHelper _hintPanelAnimator;

        [SerializeField]
        private TextMeshProUGUI _hintText;
        [SerializeField]
        private ShowHideAnimationHelper _hintTextAnimator;

        [SerializeField]
        private Button _nextHintButton;

        private ISearchScreenDataProvider _searchScreenDataProvider;
        private IGameController _gameController;

        /// <summary>
        /// -1 marks that no hint has been shown yet; it never equals a drawn index, so the first
        /// draw is always accepted.
        /// </summary>
        private int _currentHintIndex = -1;

        [Inject]
        private void Init(ISearchScreenDataProvider searchScreenDataProvider, IGameController gameController) {
            _searchScreenDataProvider = searchScreenDataProvider;
            _searchScreenDataProvider.StartSearchPlayers += OnStartSearchPlayers;
            _searchScreenDataProvider.StopSearchPlayers += OnStopSearchPlayers;
            _gameController = gameController;
            _gameController.SearchGameCanceled += SearchGameCanceled;
        }

        private void OnStartSearchPlayers(object sender, GameStartingArgs e) {
            // A non-empty room code takes the private-arena path and returns early;
            // ShowHint(string) already shows the panel, so Show() is not needed there.
            if (!string.IsNullOrEmpty(e.GameDescription.RoomCode)) {
                ShowHint("private_arena_hint");
                return;
            }
            ShowHint();
            Show();
        }

        private void OnStopSearchPlayers(object sender, SearchFinishedArgs e) {
            Hide();
        }

        private void SearchGameCanceled(object sender, EventArgs e) {
            Hide();
        }

        private void Start() {
            _nextHintButton.onClick.AddListener(OnClickNext);
            // The panel stays transparent until a search starts.
            _hintPanel.alpha = 0;
        }

        /// <summary>
        /// SearchGameCanceled is unsubscribed here, so the game controller keeps no reference to
        /// this object after it is destroyed.
        /// </summary>
        private void OnDestroy() {
            _nextHintButton.onClick.RemoveListener(OnClickNext);
            _searchScreenDataProvider.StartSearchPlayers -= OnStartSearchPlayers;
            _searchScreenDataProvider.StopSearchPlayers -= OnStopSearchPlayers;
            _gameController.SearchGameCanceled -= SearchGameCanceled;
        }

        public void Show() {
            _hintPanelAnimator.Show();
        }

        public void ShowHint(string hint) {
            _hintText.text = LocalizationManager.GetTranslation(hint);
            _hintTextAnimator.Show();
            _hintPanelAnimator.Show();
        }
        
        public void Hide() {
            _hintPanelAnimator.Hide();
        }

        private void OnClickNext() {
            StartCoroutine(ChangeHintText());
        }

        /// <summary>
        /// The new text is set only after nextHintDelay seconds (0.5 by default), so the hide runs
        /// before the text changes.
        /// </summary>
        private IEnumerator ChangeHintText() {
            HideHint();
            yield return new WaitForSeconds(nextHintDelay);
            ShowHint();
        }

        private void ShowHint() {
            SetHintText();
            _hintTextAnimator.Show();
        }

        private void SetHintText() {
            // Random.Range with int arguments excludes the upper bound, so hintCount + 1 makes
            // hintCount itself reachable; the default 12 gives indexes 1..12.
            var randomHintIndex = UnityEngine.Random.Range(1, hintCount + 1);

            // Redraws until the index differs from the previous one, so the same hint never
            // appears twice in a row.
            while (randomHintIndex == _currentHintIndex) {
                randomHintIndex = UnityEngine.Random.Range(1, hintCount + 1);
            } 

            _currentHintIndex = randomHintIndex;

            _hintText.text = LocalizationManager.GetTranslation(string.Format(textTermFormat, _currentHintIndex));
        }

        private void HideHint() {
            _hintTextAnimator.Hide();
        }
    }
}
