using System;
using System.Collections;
using Assets.Scripts.Domain;
using Assets.Scripts.UI.Utils;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.UI.Chat
{
    /// <summary>
    /// The chat bubble of one player view: the chat service shows there the messages of the player
    /// whose id it holds. A message stays for a few seconds; a text message shows its localized
    /// text in its color, an emoji its icon. An inactive view shows nothing and answers at once.
    /// </summary>
    public class ChatBubbleController : MonoBehaviour
    {
        public string playerId;

        [SerializeField] private GameObject _bubble;
        [SerializeField] private TextMeshProUGUI _text;
        [SerializeField] private Image _icon;
        [SerializeField] private SpriteByTagProvider _emojiSprites;
        [SerializeField] private float _showTimeSec = 2f;

        private const string EmojiType = "emoji";

        private IChatService _chatService;
        private Coroutine _hideCoroutine;
        private Action _onHidden;

        [Inject]
        private void Init(IChatService chatService)
        {
            _chatService = chatService;
            _chatService.Register(this);
        }

        private void Awake()
        {
            HideMessage();
        }

        private void OnDisable()
        {
            HideMessage();
        }

        private void OnDestroy()
        {
            _chatService.UnRegister(this);
        }

        /// <summary>
        /// A message still shown is ended first, and its onHidden runs.
        /// </summary>
        public void ShowMessage(ChatMessageDescription message, Action onHidden)
        {
            HideMessage();
            if (!gameObject.activeInHierarchy)
            {
                onHidden?.Invoke();
                return;
            }

            var isEmoji = message.Type == EmojiType;
            _text.gameObject.SetActive(!isEmoji);
            _icon.gameObject.SetActive(isEmoji);
            if (isEmoji)
            {
                _icon.sprite = _emojiSprites[message.IconId];
            }
            else
            {
                _text.text = LocalizationManager.GetTranslation(message.TextLocalizationId);
                _text.color = message.TextColor;
            }
            _bubble.SetActive(true);
            _onHidden = onHidden;
            _hideCoroutine = StartCoroutine(HideAfter(_showTimeSec));
        }

        private IEnumerator HideAfter(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            _hideCoroutine = null;
            HideMessage();
        }

        private void HideMessage()
        {
            if (_hideCoroutine != null)
            {
                StopCoroutine(_hideCoroutine);
                _hideCoroutine = null;
            }
            _bubble.SetActive(false);
            _text.gameObject.SetActive(false);
            _icon.gameObject.SetActive(false);
            var onHidden = _onHidden;
            _onHidden = null;
            onHidden?.Invoke();
        }
    }
}
