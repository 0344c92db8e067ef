// Stand-in for UnityEngine.Events' UnityEvent classes (engine not available here): a list of listeners called in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Listeners added at run time are not copied when the owning object is instantiated.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        private readonly List<Delegate> _listeners = new List<Delegate>();

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        protected void AddDelegate(Delegate listener)
        {
            _listeners.Add(listener);
        }

        protected void RemoveDelegate(Delegate listener)
        {
            _listeners.RemoveAll(d => d.Equals(listener));
        }

        /// <summary>
        /// A copy, so listeners may add or remove listeners while the event is being invoked.
        /// </summary>
        protected Delegate[] GetDelegates()
        {
            return _listeners.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveDelegate(call);
        }

        public void Invoke()
        {
            foreach (var listener in GetDelegates())
            {
                ((UnityAction)listener)();
            }
        }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveDelegate(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (var listener in GetDelegates())
            {
                ((UnityAction<T0>)listener)(arg0);
            }
        }
    }
}
