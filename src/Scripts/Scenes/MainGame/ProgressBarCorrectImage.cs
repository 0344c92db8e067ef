/*
 * Shows one of two sprites on the attached Image each time the object is enabled, depending on
 * whether the last selected arena disables the round part. Zenject injects the controller, Awake
 * caches the Image, and OnEnable uses both.
 */
using Assets.Scripts.Scenes.Domain;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    [RequireComponent(typeof(Image))]
    public class ProgressBarCorrectImage : MonoBehaviour
    {
        [SerializeField()]
        Sprite _enableRoundPartSprite;
        [SerializeField()]
        Sprite _disableRoundPartSprite;

        IGameController _gameController;
        Image image;

        [Inject()]
        void Init(IGameController gameController)
        {
            _gameController = gameController;
        }

        void Awake()
        {
            // Unity calls Awake before the first OnEnable, so the Image is cached by then.
            image = GetComponent<Image>();
        }

        void OnEnable()
        {
            // Throws if the controller was not injected before enabling.
            if(!_gameController.LastSelectedArena.DisableRoundPart)
            {
                image.sprite = _enableRoundPartSprite;
            }
            else
            {
                image.sprite = _disableRoundPartSprite;
            }
        }
    }
}
