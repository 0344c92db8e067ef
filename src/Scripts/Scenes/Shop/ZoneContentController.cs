/*
 * Maps a horizontal scroll position to one of three zones and shows only that zone's content
 * animator. OnScrollRectUpdated takes a scroll rect's Vector2 position and sets IsShown on each
 * animator.
 */
using UnityEngine;

namespace Assets.Scripts.Scenes.Shop {
    public class ZoneContentController : MonoBehaviour {
        private enum Zone {
            Zone1,
            Zone2,
            Zone3
        }

        [SerializeField]
        private ShowHideAnimationHelper _zone1Animator;
        [SerializeField]
        private ShowHideAnimationHelper _zone2Animator;
        [SerializeField]
        private ShowHideAnimationHelper _zone3Animator;

        public void OnScrollRectUpdated(Vector2 position) {
            var currentZone = DetectZone(position);
            // Exactly one of the three animators has IsShown true after each call.
            _zone1Animator.IsShown = currentZone == Zone.Zone1;
            _zone2Animator.IsShown = currentZone == Zone.Zone2;
            _zone3Animator.IsShown = currentZone == Zone.Zone3;
        }

        private static Zone DetectZone(Vector2 position) {
            var x = position.x;
            // The bands are x < 0.33 for Zone1, 0.33 ≤ x < 0.66 for Zone2 and everything else for
            // Zone3; x = 0.56 falls in Zone2 and x = 0 in Zone1. Values below 0 or above 1 land in
            // Zone1 or Zone3.
            if (x < 0.33) {
                return Zone.Zone1;
            } 
            if (x >= 0.33 && x < 0.66) {
                return Zone.Zone2;
            }
            return Zone.Zone3;
        }
    }
}
