/*
 * Invokes serialized UnityEvents when any 2D collider enters or leaves this object's trigger
 * collider; the other collider is not checked.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.UI.Utils
{
    [RequireComponent(typeof(Collider2D))]
    public class Trigger2DEventHandler : MonoBehaviour
    {
        [SerializeField]
        UnityEvent _onEnter;

        [SerializeField]
        UnityEvent _onExit;

        private void OnTriggerEnter2D(Collider2D other)
        {
            // The null checks skip an event that is not set.
            if (_onEnter != null)
                _onEnter.Invoke();
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (_onExit != null)
                _onExit.Invoke();
        }
    }
}
