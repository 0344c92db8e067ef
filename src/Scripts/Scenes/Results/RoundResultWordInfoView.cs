/*
 * Shows one word entry of a round result. Assigning Data fills the word, score and score colour,
 * or hides the view when the data is null. IsLast then decides whether the round part circle is
 * shown and dims entries that are not last. Data must be assigned before IsLast, because assigning
 * Data hides the circle again.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.UI.Utils;
using Assets.ScriptableObjects.Scripts;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Scenes.Results
{
    public class RoundResultWordInfoView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _wordText = null;
        [SerializeField] private TextMeshProUGUI _scoreText = null;
        [SerializeField] private CanvasGroup _rawCanvasGroup = null;
        [SerializeField] private GameTimerColors _timerColors = null;
        [SerializeField]
        private RoundPartCircleView _partCircleView = null;

        public bool IsLast
        {
            set
            {
                // The circle appears only for the last entry that has data and a score above zero,
                // so a last word scoring 0 keeps it hidden. Entries that are not last drop to half
                // opacity.
                var canShow = value 
                    && _data != null
                    && _data.Score > 0;

                _partCircleView.gameObject.SetActive(canShow);

                _rawCanvasGroup.alpha = value ? 1f : .5f;
            }
        }

        private RoundResultWordInfo _data;

        public RoundResultWordInfo Data
        {
            set
            {
                _data = value;

                _partCircleView.gameObject.SetActive(false);

                //Hide if no data
                if (_data == null)
                {
                    gameObject.SetActive(false);
                    return;
                }

                gameObject.SetActive(true);

                var hasNoWord = String.IsNullOrEmpty(_data.Word);
                // A null or empty word shows a dash with a white score; otherwise the score takes
                // the timer colour for its round part.
                var word = hasNoWord ? "—" : _data.Word;
                _wordText.text = word.ToUpper();
                _scoreText.text = $"{_data.Score:D}";
                _scoreText.color = hasNoWord ? Color.white : _timerColors.GetColor(_data.RoundPart);

                _partCircleView.RoundPart = _data.RoundPart;
            }
        }
    }
}
