/*
 * Stretches its RectTransform over the whole parent. When the override flag is set, it insets the
 * rect by four margins scaled from an override resolution to a reference resolution. The layout is
 * applied at Start and again whenever the canvas hierarchy changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace Assets.Scripts.UI
{
    public class SafeViewport : UIBehaviour
    {
        public float marginTop;
        public float marginRight;
        public float marginBottom;
        public float marginLeft;

        /// <summary>
        /// These initializers read the screen size when the component is created. Serialized values
        /// from the scene or prefab replace them.
        /// </summary>
        public Vector2 referenceResolution = new Vector2(
                UnityEngine.Screen.width, UnityEngine.Screen.height);

        public Vector2 overridenResolution = new Vector2(
                UnityEngine.Screen.width, UnityEngine.Screen.height);

        public bool useSafeAreaOverride = false;

        private RectTransform rectTransform;


        /// <summary>
        /// Looks up the RectTransform once and caches it for later calls.
        /// </summary>
        public RectTransform RectTransform
        {
            get
            {
                if (this.rectTransform == null)
                    this.rectTransform = this.GetComponent<RectTransform>();

                return this.rectTransform;
            }
        }


        protected override void Start()
        {
            this.UpdateSafeArea();
        }


        private void UpdateSafeArea()
        {
            RectTransform.anchorMin = Vector2.zero;
            RectTransform.anchorMax = Vector2.one;

            // Each margin is multiplied by reference size over override size on its own axis. For
            // example, a reference width of 1080 and an override width of 540 give a scale of 2,
            // so a left margin of 20 becomes a 40 inset. Right and top margins are negated because
            // offsetMax measures inward from the top-right corner as negative values.
            if (this.useSafeAreaOverride)
            {
                float widthSkale = referenceResolution.x / overridenResolution.x;
                float heightSkale = referenceResolution.y / overridenResolution.y;
                RectTransform.offsetMin = new Vector2(marginLeft * widthSkale, marginBottom * heightSkale);
                RectTransform.offsetMax = new Vector2(-marginRight * widthSkale, -marginTop * heightSkale);
            }
            else
            {
                RectTransform.offsetMin = Vector2.zero;
                RectTransform.offsetMax = Vector2.zero;
            }
        }


        protected override void OnCanvasHierarchyChanged()
        {
            this.UpdateSafeArea();
        }
    }
}
