using Assets.Scripts.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.UI.Utils
{
    /// <summary>
    /// A player's avatar image: shows the default sprite, then the avatar at the URL once it is
    /// loaded (cached under the player's id). A search-screen load shows the loading view until the
    /// avatar arrives.
    /// </summary>
    public class ImageLoader : MonoBehaviour
    {
        [SerializeField] private Image _image;
        [SerializeField] private Sprite _defaultSprite;
        [SerializeField] private GameObject _loadingView;

        private IAvatarImageService _avatarImageService;
        private string _url;

        [Inject]
        private void Init(IAvatarImageService avatarImageService)
        {
            _avatarImageService = avatarImageService;
        }

        public void LoadImage(string playerId, string url, bool isSearchLoading = false)
        {
            _url = url;
            _image.sprite = _defaultSprite;
            _loadingView.SetActive(false);
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            _loadingView.SetActive(isSearchLoading);
            _avatarImageService.GetImageAsync(url, OnImageLoaded, true, false, playerId);
        }

        /// <summary>
        /// An answer for a URL asked before the latest one, or for a destroyed view, is ignored; a
        /// failed load keeps the default sprite.
        /// </summary>
        private void OnImageLoaded(Sprite sprite, string url)
        {
            if (this == null || url != _url)
            {
                return;
            }

            _loadingView.SetActive(false);
            if (sprite != null)
            {
                _image.sprite = sprite;
            }
        }
    }
}
