// Stand-in for UnityEngine's Behaviour (engine not available here): a component that can be enabled or disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                MonoBehaviour behaviour = this as MonoBehaviour;
                if ((object)behaviour != null)
                {
                    behaviour.RefreshLifecycle();
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        internal void SetEnabledSilently(bool value)
        {
            _enabled = value;
        }
    }
}
