using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Assets.Scripts.Scenes.MainGame
{
    /// <summary>
    /// Класс для отображения анимации буквы, "прикосновение к которой невозможно"
    /// </summary>
    public class GhostChar : MonoBehaviour
    {
        /// <summary>
        /// Ссылка на спрайтовую плитку для буквы
        /// </summary>
        [SerializeField] 
        private Image _tile;

        /// <summary>
        /// Ссылка на текст буквы
        /// </summary>
        [SerializeField] 
        private TextMeshProUGUI _text;

        /// <summary>
        /// Ссылка на компонент CanvasGroup на спрайтовой плитки
        /// </summary>
        [SerializeField] 
        private CanvasGroup _canvasGroup;

        /// <summary>
        /// Свойство для получения или задания прозрачности спрайта и текста буквы
        /// </summary>
        public float Alpha
        {
            get { return _canvasGroup.alpha; }
            set { _canvasGroup.alpha = value; }
        }

        #region Methods: Unity
        private void Awake()
        {
            Hide();
        }
        #endregion

        #region Methods: Remote

        /// <summary>
        /// Отобразить анимацию призрачки
        /// </summary>
        /// <param name="charText">Текст буквы</param>
        /// <param name="charColor">Цвет буквы</param>
        /// <param name="sizeDelta">Размер буквы</param>
        /// <param name="position">Позиция на сцене</param>
        /// <param name="textSizeDelta">Размер текста буквы</param>
        /// <param name="tileSprite">Спрайтовая плитка буква</param>
        public void Show(
            string charText,
            Color charColor,
            Vector2 sizeDelta,
            Vector3 position,
            Vector2 textSizeDelta,
            Sprite tileSprite)
        {
            // The alpha is reset because an earlier drop animation may have faded it to zero.
            _canvasGroup.alpha = 1f;

            _tile.enabled = true;
            _text.enabled = true;

            // The tile is made opaque again because Hide leaves its colour transparent.
            _tile.color = Color.white;

            _text.text = charText;
            _text.color = charColor;
            _text.rectTransform.sizeDelta = textSizeDelta;

            _tile.sprite = tileSprite;
            
            //копируем положение КНОПКИ-буквы, чтобы анимаировать ИКОНКУ
            CopyRectTransform(sizeDelta, position, gameObject);
            // Both the root and the tile receive the same size and position, so the tile shows
            // exactly where the keyboard button stood.
            CopyRectTransform(sizeDelta, position, _tile.gameObject);
        }


        //метод копирования параметров ректтранса
        private void CopyRectTransform(Vector2 rectTransformSizeDelta, Vector3 rectTransformPosition, GameObject to)
        {
            // The target must carry a RectTransform, otherwise this call returns null and the next
            // line throws.
            var keyboardRectTransform = to.GetComponent<RectTransform>();
            keyboardRectTransform.sizeDelta = rectTransformSizeDelta;
            keyboardRectTransform.position = rectTransformPosition;
        }

        /// <summary>
        /// Скрыть анимацию призрачки
        /// </summary>
        public void Hide()
        {
            // Awake calls this, so every ghost starts invisible until Show is called.
            _tile.enabled = false;
            _text.enabled = false;

            // Transparent white is the resting state, and Show restores full opacity.
            _tile.color = new Color(1f, 1f, 1f, 0f);
        }
        #endregion
    }
}
