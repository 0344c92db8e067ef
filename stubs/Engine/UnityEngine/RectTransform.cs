// Stand-in for UnityEngine's RectTransform (engine not available here): a Transform with UI anchors, pivot and size.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        private Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 _pivot = new Vector2(0.5f, 0.5f);
        private Vector2 _sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchorMin
        {
            get { return _anchorMin; }
            set { _anchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return _anchorMax; }
            set { _anchorMax = value; }
        }

        public Vector2 pivot
        {
            get { return _pivot; }
            set { _pivot = value; }
        }

        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { _sizeDelta = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(_sizeDelta, _pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                _sizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - _pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(_sizeDelta, Vector2.one - _pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                _sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, _pivot);
            }
        }

        public Rect rect
        {
            // Unlike Unity, the size is sizeDelta alone and the anchor spread times the parent's
            // size is not added, so with stretched anchors (anchorMin 0, anchorMax 1) and
            // sizeDelta 0 the width here is 0 rather than the parent's width.
            get { return new Rect(-_sizeDelta.x * _pivot.x, -_sizeDelta.y * _pivot.y, _sizeDelta.x, _sizeDelta.y); }
        }
    }
}
