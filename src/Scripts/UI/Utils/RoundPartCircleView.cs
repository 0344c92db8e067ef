/*
 * Shows the circle sprite for a round part, looked up in a GameTimerImages asset, and lets callers
 * show or hide the image.
 */
using Assets.Scripts.Domain;
using Assets.ScriptableObjects.Scripts;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Utils
{
    public class RoundPartCircleView : MonoBehaviour
    {
        [SerializeField]
        private Image CircleImage;

        [SerializeField]
        private GameTimerImages _timerImages;

        private RoundPart _roundPart;
        public RoundPart RoundPart
        {
            get { return _roundPart; }
            set
            {
                _roundPart = value;
                // The sprite is looked up again on every set, even for the same value; the image
                // keeps its own sprite until the first set.
                CircleImage.sprite = _timerImages.GetSprite(_roundPart);
            }
        }

        public bool Visible
        {
            // Write-only; it only toggles the Image's enabled flag and leaves RoundPart and the
            // sprite unchanged.
            set { CircleImage.enabled = value; }
        }
    }
}
