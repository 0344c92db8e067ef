using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    /// <summary>
    /// Fades a carousel item by its distance from Anchor (the carousel's centre): fully opaque there, down to
    /// _minAlpha at _distance or beyond. The distance is measured from BaseAnchor, or from this object without one.
    /// </summary>
    public class DistanceScalerAlpha : MonoBehaviour
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private float _distance = 500f;
        [SerializeField] private float _minAlpha = 0.3f;

        public Transform Anchor { get; set; }

        public Transform BaseAnchor { get; set; }

        private void Update()
        {
            if (Anchor == null)
            {
                return;
            }
            Transform from = BaseAnchor != null ? BaseAnchor : transform;
            float t = Mathf.Clamp01(Vector3.Distance(Anchor.position, from.position) / _distance);
            _canvasGroup.alpha = Mathf.Lerp(1f, _minAlpha, t);
        }
    }
}
