// Stand-in for UnityEngine.UI's ScrollRect (engine not available here): holds its horizontal scroll position.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        private float _horizontalNormalizedPosition;

        public float horizontalNormalizedPosition
        {
            get { return _horizontalNormalizedPosition; }
            set { _horizontalNormalizedPosition = value; }
        }
    }
}
