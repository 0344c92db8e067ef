// Stand-in for UnityEngine's MonoBehaviour (engine not available here): a script component with lifecycle messages and coroutines.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool AwakeCalled { get; set; }

        internal bool EnableCalled { get; set; }

        internal bool StartCalled { get; set; }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineRuntime.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            EngineRuntime.StopCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EngineRuntime.StopCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            EngineRuntime.StopAllCoroutines(this);
        }

        // Runs Awake/OnEnable/OnDisable as the object's active state and the enabled flag require.
        internal void RefreshLifecycle()
        {
            if (Destroyed || Destroying || gameObject == null || EngineRuntime.LifecycleSuspended)
            {
                return;
            }
            bool active = gameObject.activeInHierarchy;
            if (!active)
            {
                StopAllCoroutines();
            }
            if (active && !AwakeCalled)
            {
                AwakeCalled = true;
                EngineRuntime.SendLifecycleMessage(this, "Awake");
                if (Destroyed || Destroying)
                {
                    return;
                }
                active = gameObject.activeInHierarchy;
            }
            bool shouldBeEnabled = active && enabled;
            if (shouldBeEnabled && !EnableCalled)
            {
                EnableCalled = true;
                if (!StartCalled)
                {
                    EngineRuntime.QueueStart(this);
                }
                EngineRuntime.SendLifecycleMessage(this, "OnEnable");
            }
            else if (!shouldBeEnabled && EnableCalled)
            {
                EnableCalled = false;
                EngineRuntime.SendLifecycleMessage(this, "OnDisable");
            }
        }
    }
}
