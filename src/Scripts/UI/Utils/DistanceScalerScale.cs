using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    /// <summary>
    /// Scales a carousel item by its distance from Anchor (the carousel's centre): full size there, down to
    /// _minScale at _distance or beyond. The distance is measured from BaseAnchor, or from this object without one.
    /// </summary>
    public class DistanceScalerScale : MonoBehaviour
    {
        [SerializeField] private float _distance = 500f;
        [SerializeField] private float _minScale = 0.7f;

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
            transform.localScale = Vector3.one * Mathf.Lerp(1f, _minScale, t);
        }
    }
}
