// Stand-in for UnityEngine.EventSystems' UIBehaviour (engine not available here): the base of UI components, with overridable lifecycle hooks.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// UI components sit on a RectTransform.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnCanvasHierarchyChanged()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
