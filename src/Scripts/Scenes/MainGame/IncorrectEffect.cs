using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    /// <summary>
    /// Класс для отображения анимации клавиш в случае ввода неверного слова 
    /// </summary>
    public class IncorrectEffect : MonoBehaviour
    {
        /// <summary>
        /// Ссылка на массив из четырёх призрачек для одноименной анимации
        /// </summary>
        public GhostChar[] Ghosts;

        /// <summary>
        /// Ссылка на класс для плавность появления/ исчезания    
        /// </summary>
        public ShowHideAnimationHelper AnimationHelper;

        /// <summary>
        /// Время для совершения анимации
        /// </summary>
        public float DropTime = 0.5f;

        /// <summary>
        /// Высота, на которую падает призрачка
        /// </summary>
        public float DropHeight = 50f;

        /// <summary>
        /// Максимальный градус, на который будет повёрнута призрачка для анимации
        /// </summary>
        public float MaxDegree = 45f;

        /// <summary>
        /// Ссылка на TextMeshProUGUI для текста смешных слов в случае неправильного слова
        /// </summary>
        public TextMeshProUGUI EffectText;


        private IWordChecker _wordChecker;
        private IEnteredWordController _enteredWordController;
        private VisualCharStateInfo[] _visualState;
        private string[] _effectWords = new string[0];

        [Inject]
        private void Init(IWordChecker wordChecker, IEnteredWordController enteredWordController)
        {
            _wordChecker = wordChecker;
            _wordChecker.Incorrect += OnIncorrect;
            _enteredWordController = enteredWordController;
            _enteredWordController.WordChanged += OnWordChanged;
        }

        private void OnWordChanged(object sender, WordChangedArgs args)
        {
            // The latest key layout is cached so the incorrect word can be animated from it.
            _visualState = args.VisualState;
        }

        private void OnIncorrect(object sender, WordEnteredArgs e)
        {
            Show(_visualState);
        }

        private void Awake()
        {
            // The localized caption holds several phrases separated by semicolons, and empty
            // pieces are dropped.
            _effectWords = I2.Loc.ScriptLocalization.game_caption_wrong.Split(new string[] { ";" }, System.StringSplitOptions.RemoveEmptyEntries);
        }

        private void OnEnable()
        {
            if (AnimationHelper != null)
            {
                AnimationHelper.Hide();
            }
        }

        private void OnDestroy()
        {
            if (_wordChecker != null)
            {
                _wordChecker.Incorrect -= OnIncorrect;
                _wordChecker = null;
            }

            if (_enteredWordController != null)
            {
                _enteredWordController.WordChanged -= OnWordChanged;
                _enteredWordController = null;
            }
        }

        private void Show(VisualCharStateInfo[] states)
        {
            if (states == null)
            {
                return;
            }

            var visualCharIndex = 0;
            foreach (var state in states)
            {
                // Ghosts must contain at least as many entries as there are visual states,
                // otherwise this index goes out of range.
                var ch = Ghosts[visualCharIndex];
                if (state.State == CharState.Enabled)
                {
                    // The result is a random tilt of up to MaxDegree in either direction.
                    var degree = Random.value * MaxDegree * Mathf.Sign(0.5f - Random.value);
                    ch.Show(state.Value, state.TextColor, state.RectTransformSizeDelta,
                        state.TransformPosition, state.TextRectTransformSizeDelta, state.Sprite);

                    // The drop starts at the key's own position, so the ghost falls from where the
                    // key was.
                    StartCoroutine(DropChar(state.TransformPosition, ch, degree));
                }
                else
                {
                    ch.Hide();
                }

                visualCharIndex++;
            }

            if (states.Any(c => c.State == CharState.Enabled))
            {
                // If the caption holds no phrases, the array is empty and this indexing throws.
                var textIndex = Random.Range(0, _effectWords.Length);
                EffectText.text = _effectWords[textIndex];

                if (AnimationHelper != null)
                {
                    AnimationHelper.Show();
                }
            }
        }

        /// <summary>
        /// Корутина падения призрачки
        /// </summary>
        /// <param name="position">Исходная позиция призрачки</param>
        /// <param name="ghostChar">Призрачка, для падения</param>
        /// <param name="degree">Градус, на который будет повёрнута призрачка во время падения</param>
        private IEnumerator DropChar(Vector3 position, GhostChar ghostChar, float degree)
        {
            float posY = position.y;
            float time = 0;
            // Each frame lowers the ghost by its share of DropHeight, turns it by its share of
            // degree, and fades its alpha toward zero.
            while (time < DropTime)
            {
                // Over DropTime seconds the ghost falls a total of DropHeight and turns a total of
                // degree.
                posY -= DropHeight * Time.deltaTime / DropTime;
                time += Time.deltaTime;
                // z is forced to 0 whatever the source position was.
                ghostChar.transform.position = new Vector3(position.x, posY, 0);
                ghostChar.transform.Rotate(Vector3.forward, degree * Time.deltaTime / DropTime);
                ghostChar.Alpha = 1f - (time / DropTime);
                yield return null;
            }
        }
    }
}
