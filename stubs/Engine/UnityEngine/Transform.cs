// Stand-in for UnityEngine's Transform (engine not available here): parent/children hierarchy, position and scale (no rotation maths).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> _children = new List<Transform>();
        private Transform _parent;
        private Vector3 _localPosition;
        private Vector3 _localScale = Vector3.one;
        private Vector3 _localEulerAngles;

        internal List<Transform> Children
        {
            get { return _children; }
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return (object)_parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 position
        {
            // World position is the parent's world position plus the local one, so parent scale
            // and rotation are ignored; Unity applies both.
            get { return (object)_parent == null ? _localPosition : _parent.position + _localPosition; }
            set { _localPosition = (object)_parent == null ? value : value - _parent.position; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return _localEulerAngles; }
            set { _localEulerAngles = value; }
        }

        public Vector3 eulerAngles
        {
            // Angles are summed component by component, while Unity composes parent and local
            // rotations as quaternions.
            get { return (object)_parent == null ? _localEulerAngles : _parent.eulerAngles + _localEulerAngles; }
            set { _localEulerAngles = (object)_parent == null ? value : value - _parent.eulerAngles; }
        }

        public void Rotate(Vector3 axis, float angle)
        {
            // Adds axis times angle to the stored angles instead of rotating about the axis as
            // Unity does; a zero axis changes nothing.
            _localEulerAngles = _localEulerAngles + axis.normalized * angle;
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public int GetSiblingIndex()
        {
            return (object)_parent == null ? EngineRuntime.RootIndex(gameObject) : _parent._children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if ((object)_parent == null)
            {
                // A root transform keeps its place here, while Unity reorders root objects in the
                // scene.
                return;
            }
            _parent._children.Remove(this);
            index = Mathf.Clamp(index, 0, _parent._children.Count);
            _parent._children.Insert(index, this);
        }

        public void SetAsLastSibling()
        {
            if ((object)_parent != null)
            {
                SetSiblingIndex(_parent._children.Count);
            }
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public Transform Find(string n)
        {
            foreach (Transform child in _children)
            {
                // Only direct children are matched, by exact name; Unity's Find also accepts a
                // path such as "a/b".
                if (child.name == n)
                {
                    return child;
                }
            }
            return null;
        }

        public bool IsChildOf(Transform other)
        {
            for (Transform current = this; (object)current != null; current = current._parent)
            {
                if (ReferenceEquals(current, other))
                {
                    return true;
                }
            }
            return false;
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if ((object)newParent != null && newParent.IsChildOf(this))
            {
                Debug.LogError("SetParent: cannot make " + name + " a child of itself or of its own child");
                return;
            }
            Vector3 worldPosition = position;
            Vector3 worldAngles = eulerAngles;
            SetParentSilently(newParent);
            if (worldPositionStays)
            {
                position = worldPosition;
                eulerAngles = worldAngles;
            }
            EngineRuntime.RefreshTree(gameObject);
        }

        // Moves this transform under another parent without running lifecycle messages.
        internal void SetParentSilently(Transform newParent)
        {
            if ((object)_parent != null)
            {
                _parent._children.Remove(this);
            }
            else
            {
                EngineRuntime.RemoveRoot(gameObject);
            }
            _parent = newParent;
            if ((object)newParent != null)
            {
                newParent._children.Add(this);
            }
            else
            {
                EngineRuntime.AddRoot(gameObject);
            }
        }

        internal void CopyPlacement(Transform source)
        {
            _localPosition = source._localPosition;
            _localScale = source._localScale;
            _localEulerAngles = source._localEulerAngles;
        }

        // Takes the place of another transform of the same GameObject (when a RectTransform replaces a Transform).
        internal void TakeOver(Transform old)
        {
            CopyPlacement(old);
            _parent = old._parent;
            if ((object)_parent != null)
            {
                _parent._children[_parent._children.IndexOf(old)] = this;
            }
            foreach (Transform child in old._children)
            {
                child._parent = this;
                _children.Add(child);
            }
            old._children.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToArray().GetEnumerator();
        }
    }
}
