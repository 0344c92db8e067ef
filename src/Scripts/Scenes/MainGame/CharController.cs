using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Extensions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Scenes.MainGame
{
    /// <summary>
    /// A letter tile. Enabled shows its letter (and its score when asked to), Empty shows nothing, and Enter is an
    /// empty cell that works as the submit key. A tap (the CharTouchHandler on the same object) on an Enabled tile
    /// goes to its ICharPressHandler, on the Enter tile to its IEnterPressHandler; locked and empty tiles ignore taps.
    /// </summary>
    [RequireComponent(typeof(CharTouchHandler))]
    public class CharController : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _charText;
        [SerializeField] private TextMeshProUGUI _scoreText;
        [SerializeField] private Image _tileImage;
        [SerializeField] private GameObject _enterMark;
        [SerializeField] private GameObject _lockMark;

        private char _currentChar;
        private CharState _state;
        private bool _isLocked;
        private bool _isScoreVisible;
        private string _locale;
        private RoundPart _roundPart = RoundPart.Null;
        private ICharScoreProvider _charScoreProvider;
        private ICharPressHandler _charPressHandler;
        private IEnterPressHandler _enterPressHandler;

        public TextMeshProUGUI CharText
        {
            get { return _charText; }
        }

        public Sprite TileSprite
        {
            get { return _tileImage.sprite; }
        }

        /// <summary>
        /// The position in the letter row that the letter goes back to.
        /// </summary>
        public int ReturnIndex { get; set; }

        public bool IsBonusChar { get; set; }

        public char CurrentChar
        {
            get { return _currentChar; }
            set
            {
                _currentChar = value;
                UpdateView();
            }
        }

        public CharState State
        {
            get { return _state; }
            set
            {
                _state = value;
                UpdateView();
            }
        }

        /// <summary>
        /// A locked tile (the bonus letter not bought yet) hides its letter and ignores taps.
        /// </summary>
        public bool IsLocked
        {
            get { return _isLocked; }
            set
            {
                _isLocked = value;
                UpdateView();
            }
        }

        private void Awake()
        {
            GetComponent<CharTouchHandler>().onClick.AddListener(OnTouch);
        }

        /// <summary>
        /// The locale picks the score table. charType and the last argument (callers pass null) change nothing here.
        /// </summary>
        public void Init(char value, CharState state, bool isScoreVisible, string locale,
                         ICharScoreProvider charScoreProvider, ICharPressHandler charPressHandler,
                         IEnterPressHandler enterPressHandler, CharType charType, object userData)
        {
            _isScoreVisible = isScoreVisible;
            _locale = locale;
            _charScoreProvider = charScoreProvider;
            _charPressHandler = charPressHandler;
            _enterPressHandler = enterPressHandler;
            _currentChar = value;
            State = state;
        }

        /// <summary>
        /// Shows the letter's score times the round part's factor.
        /// </summary>
        public void UpdateVisualScore(RoundPart roundPart)
        {
            _roundPart = roundPart;
            UpdateView();
        }

        public void OnEnterClick()
        {
            _enterPressHandler?.OnEnterPressed(this);
        }

        private void OnTouch()
        {
            if (_isLocked)
            {
                return;
            }
            if (_state == CharState.Enter)
            {
                OnEnterClick();
            }
            else if (_state == CharState.Enabled)
            {
                _charPressHandler?.OnCharPressed(this);
            }
        }

        private void UpdateView()
        {
            bool showsChar = _state == CharState.Enabled && !_isLocked;
            _charText.text = showsChar ? _currentChar.ToString() : string.Empty;
            _scoreText.text = showsChar && _isScoreVisible
                ? (_charScoreProvider.GetScore(_locale, _currentChar) * _roundPart.GetScoreMulFactor()).ToString()
                : string.Empty;
            _enterMark.SetActive(_state == CharState.Enter);
            _lockMark.SetActive(_isLocked);
        }
    }
}
