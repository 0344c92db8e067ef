/*
 * Plays a "correct word" effect. WordChanged caches the latest visual snapshot of the entered
 * word, and the checker's Correct event replays it. Ghost characters are placed at the positions
 * of the Enabled entries, with their colours, sizes and sprites. The container is centred over
 * those entries and shown with a random caption from the localized list. Both subscriptions made
 * at injection are removed in OnDestroy.
 */
using System;
using System.Linq;
using I2.Loc;
using TMPro;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    public class CorrectEffect : MonoBehaviour
    {

        /// <summary>
        /// Indexed by position in the snapshot, so there must be at least as many ghosts as
        /// snapshot entries.
        /// </summary>
        public GhostChar[] Ghosts;
        public ShowHideAnimationHelper AnimationHelper;
        public Transform GhostKeeper;
        public TextMeshProUGUI EffectText;
        private IWordChecker _wordChecker;
        private IEnteredWordController _enteredWordController;
        
        [Inject]
        private void Init(IWordChecker wordChecker, IEnteredWordController enteredWordController)
        {
            _enteredWordController = enteredWordController;
            _enteredWordController.WordChanged += OnWordChanged;
            
            _wordChecker = wordChecker;
            _wordChecker.Correct += WordCheckerOnCorrect;
        }

        private VisualCharStateInfo[] _visualState; 

        private void OnWordChanged(object sender, WordChangedArgs e)
        {
            _visualState = e.VisualState;
        }

        private string[] _effectWords = new string[0];

        private void Awake()
        {
            // The localized caption holds several phrases separated by semicolons; empty pieces
            // are dropped.
            _effectWords = ScriptLocalization.game_caption_right.Split(new string[]{";"}, StringSplitOptions.RemoveEmptyEntries);
        }

        private void OnEnable()
        {
            // Starts hidden each time the object is enabled.
            if (AnimationHelper != null)
            {
                AnimationHelper.Hide();
            }
        }

        private void OnDestroy()
        {
            if (_wordChecker != null)
            {
                _wordChecker.Correct -= WordCheckerOnCorrect;
                _wordChecker = null;
            }
            if (_enteredWordController != null)
            {
                _enteredWordController.WordChanged -= OnWordChanged;
                _enteredWordController = null;
            }
        }

        private void WordCheckerOnCorrect(object sender, WordEnteredArgs wordEnteredArgs)
        {
            Show(_visualState);
        }

        private void Show(VisualCharStateInfo[] stateInfo)
        {
            if (stateInfo == null)
            {
                return;
            }

            if (stateInfo.Any(c => c.State == CharState.Enabled))
            {
                VisualCharStateInfo first = stateInfo.First(c => c.State == CharState.Enabled);
                VisualCharStateInfo last = stateInfo.Last(c => c.State == CharState.Enabled);
                // Centres the container between the first and last Enabled entries. For example, x
                // = 100 and x = 300 give a centre of 200; z is fixed at 1.
                Vector3 newPosition = new Vector3(first.TransformPosition.x + (last.TransformPosition.x - first.TransformPosition.x) / 2f, first.TransformPosition.y, 1);
                GhostKeeper.position = newPosition;
                
                RectTransform rectTransform = GhostKeeper.gameObject.GetComponent<RectTransform>();
                // The width spans both entries: with those positions and a first width of 80, it
                // becomes 80 + 200 = 280.
                rectTransform.sizeDelta = new Vector2(first.RectTransformSizeDelta.x + last.TransformPosition.x - first.TransformPosition.x, rectTransform.sizeDelta.y);
            }

            int index = 0;
            
            foreach (VisualCharStateInfo charStateInfo in stateInfo)
            {
                GhostChar ghost = Ghosts[index];
                if (charStateInfo.State == CharState.Enabled)
                {
                    ghost.Show(charStateInfo.Value,
                               charStateInfo.TextColor,
                               charStateInfo.RectTransformSizeDelta,
                               charStateInfo.TransformPosition, 
                               charStateInfo.TextRectTransformSizeDelta,
                               charStateInfo.Sprite);
                }
                else
                {
                    ghost.Hide();
                }
                ++index;
            }

            if (stateInfo.Any(c => c.State == CharState.Enabled))
            {
                // The integer overload of Random.Range excludes the upper bound, so any caption
                // may be picked.
                int textIndex = UnityEngine.Random.Range(0, _effectWords.Length);
                EffectText.text = _effectWords[textIndex];
                if (AnimationHelper != null)
                {
                    AnimationHelper.Show();
                }
            }
        }

    }
}
