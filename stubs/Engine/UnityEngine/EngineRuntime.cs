// Stand-in for the Unity engine's player loop (engine not available here): runs frames, lifecycle messages, coroutines and destroys for the host and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineRuntime
    {
        private const BindingFlags MethodFlags =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> _startQueue = new List<MonoBehaviour>();
        private static readonly List<GameObject> _roots = new List<GameObject>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<PendingDestroy> _pendingDestroys = new List<PendingDestroy>();
        private static readonly List<SceneLoadOperation> _sceneOperations = new List<SceneLoadOperation>();
        private static readonly List<Action> _nextFrame = new List<Action>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _messageCache =
            new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static readonly List<string> _guiLabels = new List<string>();
        private static HashSet<KeyCode> _keysUpNext = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _keysUp = new HashSet<KeyCode>();
        private static string _pressedGuiLabel;
        private static int _suspendCount;
        private static int _requestedScene = -1;

        // Called at the end of a frame in which SceneManager.LoadSceneAsync(index) was called; the host rebuilds the scene.
        public static Action<int> SceneLoadRequested;

        // Raised when the game calls Application.Quit.
        public static event Action Quitting;

        public static bool QuitRequested { get; private set; }

        public static string LastOpenedUrl { get; private set; }

        // Labels of the GUI/GUILayout buttons drawn in the last OnGUI pass.
        public static IList<string> GuiLabels
        {
            get { return _guiLabels.AsReadOnly(); }
        }

        // The thread that runs the frames; Application.logMessageReceived is raised only for its messages, as in the engine.
        internal static int MainThreadId { get; private set; }

        public static bool LifecycleSuspended
        {
            get { return _suspendCount > 0; }
        }

        // Objects created or activated between BeginSceneLoad and EndSceneLoad get Awake/OnEnable only at EndSceneLoad,
        // as objects of a loading scene are active but not awake while the scene context injects them.
        public static void BeginSceneLoad()
        {
            MainThreadId = Environment.CurrentManagedThreadId;
            _suspendCount++;
        }

        public static void EndSceneLoad()
        {
            _suspendCount--;
            if (_suspendCount == 0)
            {
                foreach (GameObject root in _roots.ToArray())
                {
                    RefreshTree(root);
                }
            }
        }

        public static GameObject[] GetRootGameObjects()
        {
            return _roots.ToArray();
        }

        public static void PressKeyUp(KeyCode key)
        {
            _keysUpNext.Add(key);
        }

        public static void PressGuiButton(string label)
        {
            _pressedGuiLabel = label;
        }

        public static void SendApplicationPause(bool paused)
        {
            Broadcast("OnApplicationPause", paused);
        }

        public static void SendApplicationFocus(bool focused)
        {
            Broadcast("OnApplicationFocus", focused);
        }

        // Runs one frame: Start, the stand-ins' answers due, Update, coroutines, LateUpdate, OnGUI, end-of-frame destroys, then a requested scene load.
        public static void Frame(float deltaTime)
        {
            // Frame sends no FixedUpdate; Unity runs FixedUpdate zero or more times per frame
            // before Update.
            MainThreadId = Environment.CurrentManagedThreadId;
            Time.Advance(deltaTime);
            _keysUp = _keysUpNext;
            _keysUpNext = new HashSet<KeyCode>();
            RunStarts();
            RunNextFrame();
            RunMessage("Update");
            RunCoroutines();
            RunMessage("LateUpdate");
            RunOnGui();
            RunDestroys();
            _keysUp.Clear();
            RunSceneLoad();
        }

        // Forgets every object, coroutine and setting, for a fresh start between tests.
        public static void ResetAll()
        {
            foreach (GameObject root in _roots.ToArray())
            {
                foreach (GameObject gameObject in CollectTree(root))
                {
                    gameObject.Destroyed = true;
                    foreach (Component component in gameObject.Components)
                    {
                        component.Destroyed = true;
                    }
                }
            }
            _behaviours.Clear();
            _startQueue.Clear();
            _roots.Clear();
            _coroutines.Clear();
            _pendingDestroys.Clear();
            _sceneOperations.Clear();
            _nextFrame.Clear();
            _guiLabels.Clear();
            _keysUpNext.Clear();
            _keysUp.Clear();
            _pressedGuiLabel = null;
            _suspendCount = 0;
            MainThreadId = 0;
            _requestedScene = -1;
            SceneLoadRequested = null;
            Quitting = null;
            QuitRequested = false;
            LastOpenedUrl = null;
            Time.Reset();
            PlayerPrefs.DeleteAll();
            // A fresh start is a new device, with no signed-in Facebook or Google account.
            Facebook.Unity.FacebookSdk.ForgetAccount();
            GooglePlayGames.GooglePlaySdk.ForgetAccount();
            Application.ResetSettings();
        }

        internal static void RequestQuit()
        {
            QuitRequested = true;
            Action handler = Quitting;
            if (handler != null)
            {
                handler();
            }
        }

        internal static void RecordOpenedUrl(string url)
        {
            LastOpenedUrl = url;
        }

        internal static AsyncOperation RequestSceneLoad(int sceneBuildIndex)
        {
            _requestedScene = sceneBuildIndex;
            SceneLoadOperation operation = new SceneLoadOperation();
            _sceneOperations.Add(operation);
            return operation;
        }

        // For the stand-ins of outside libraries that answer later: the action runs in the next frame, before Update.
        internal static void OnNextFrame(Action action)
        {
            _nextFrame.Add(action);
        }

        internal static bool IsKeyUp(KeyCode key)
        {
            return _keysUp.Contains(key);
        }

        internal static bool GuiButton(string label)
        {
            _guiLabels.Add(label);
            if (_pressedGuiLabel != null && _pressedGuiLabel == label)
            {
                _pressedGuiLabel = null;
                return true;
            }
            return false;
        }

        internal static void Suspend()
        {
            _suspendCount++;
        }

        internal static void Resume()
        {
            _suspendCount--;
        }

        internal static void Register(MonoBehaviour behaviour)
        {
            _behaviours.Add(behaviour);
        }

        internal static void QueueStart(MonoBehaviour behaviour)
        {
            _startQueue.Add(behaviour);
        }

        internal static void AddRoot(GameObject gameObject)
        {
            if (!_roots.Contains(gameObject))
            {
                _roots.Add(gameObject);
            }
        }

        internal static void RemoveRoot(GameObject gameObject)
        {
            _roots.Remove(gameObject);
        }

        internal static int RootIndex(GameObject gameObject)
        {
            return _roots.IndexOf(gameObject);
        }

        // Brings every behaviour under the object in line with its active state (Awake/OnEnable/OnDisable).
        internal static void RefreshTree(GameObject gameObject)
        {
            if (LifecycleSuspended || gameObject.Destroyed)
            {
                return;
            }
            foreach (GameObject node in CollectTree(gameObject))
            {
                foreach (Component component in node.Components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if ((object)behaviour != null)
                    {
                        behaviour.RefreshLifecycle();
                    }
                }
            }
        }

        internal static List<GameObject> CollectTree(GameObject root)
        {
            List<GameObject> result = new List<GameObject>();
            CollectTree(root, result);
            return result;
        }

        private static void CollectTree(GameObject node, List<GameObject> result)
        {
            result.Add(node);
            foreach (Transform child in node.transform.Children.ToArray())
            {
                CollectTree(child.gameObject, result);
            }
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            _pendingDestroys.Add(new PendingDestroy(target, Time.time + Math.Max(0f, delay)));
        }

        internal static void DestroyNow(Object target)
        {
            if (target.Destroyed || target.Destroying)
            {
                return;
            }
            if (target is GameObject gameObject)
            {
                DestroyGameObject(gameObject);
            }
            else if (target is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (target is Component component)
            {
                DestroyComponent(component);
            }
            else
            {
                target.Destroyed = true;
            }
        }

        private static void DestroyComponent(Component component)
        {
            component.Destroying = true;
            MonoBehaviour behaviour = component as MonoBehaviour;
            if ((object)behaviour != null)
            {
                if (behaviour.EnableCalled)
                {
                    behaviour.EnableCalled = false;
                    SendLifecycleMessage(behaviour, "OnDisable");
                }
                if (behaviour.AwakeCalled)
                {
                    SendLifecycleMessage(behaviour, "OnDestroy");
                }
                Forget(behaviour);
            }
            component.gameObject.DetachComponent(component);
            component.Destroyed = true;
        }

        private static void DestroyGameObject(GameObject root)
        {
            List<GameObject> tree = CollectTree(root);
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject node in tree)
            {
                node.Destroying = true;
                foreach (Component component in node.Components)
                {
                    component.Destroying = true;
                    if (component is MonoBehaviour behaviour)
                    {
                        behaviours.Add(behaviour);
                    }
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.EnableCalled)
                {
                    behaviour.EnableCalled = false;
                    SendLifecycleMessage(behaviour, "OnDisable");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.AwakeCalled)
                {
                    SendLifecycleMessage(behaviour, "OnDestroy");
                }
                Forget(behaviour);
            }
            Transform parent = root.transform.parent;
            if ((object)parent != null)
            {
                parent.Children.Remove(root.transform);
            }
            else
            {
                RemoveRoot(root);
            }
            foreach (GameObject node in tree)
            {
                node.Destroyed = true;
                foreach (Component component in node.Components)
                {
                    component.Destroyed = true;
                }
            }
        }

        private static void Forget(MonoBehaviour behaviour)
        {
            StopAllCoroutines(behaviour);
            _behaviours.Remove(behaviour);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (owner.Destroyed || owner.Destroying || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine);
            _coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.Owner, owner))
            {
                routine.Done = true;
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine coroutine in _coroutines)
            {
                if (ReferenceEquals(coroutine.Owner, owner) && ReferenceEquals(coroutine.Routine, routine))
                {
                    coroutine.Done = true;
                }
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in _coroutines)
            {
                if (ReferenceEquals(coroutine.Owner, owner))
                {
                    coroutine.Done = true;
                }
            }
        }

        // Advances a coroutine until it yields something to wait for, or ends.
        private static void Step(Coroutine coroutine)
        {
            while (!coroutine.Done)
            {
                IEnumerator top = coroutine.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    coroutine.Done = true;
                    return;
                }
                if (coroutine.Done)
                {
                    return;
                }
                if (!moved)
                {
                    coroutine.Stack.Pop();
                    if (coroutine.Stack.Count == 0)
                    {
                        coroutine.Done = true;
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is YieldInstruction))
                {
                    coroutine.Stack.Push(nested);
                    continue;
                }
                coroutine.WaitFrame = Time.frameCount;
                coroutine.WaitingFor = current;
                if (current is WaitForSeconds wait)
                {
                    coroutine.ResumeTime = Time.time + wait.Seconds;
                }
                return;
            }
        }

        private static bool IsReady(Coroutine coroutine)
        {
            if (Time.frameCount <= coroutine.WaitFrame)
            {
                return false;
            }
            object waitingFor = coroutine.WaitingFor;
            if (waitingFor is WaitForSeconds)
            {
                return Time.time >= coroutine.ResumeTime;
            }
            if (waitingFor is Coroutine other)
            {
                return other.Done;
            }
            if (waitingFor is AsyncOperation operation)
            {
                try
                {
                    return operation.isDone;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    return true;
                }
            }
            return true;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in _coroutines.ToArray())
            {
                if (coroutine.Done)
                {
                    continue;
                }
                MonoBehaviour owner = coroutine.Owner;
                if (owner.Destroyed || !owner.gameObject.activeInHierarchy)
                {
                    coroutine.Done = true;
                    continue;
                }
                if (IsReady(coroutine))
                {
                    Step(coroutine);
                }
            }
            _coroutines.RemoveAll(c => c.Done);
        }

        private static void RunStarts()
        {
            MonoBehaviour[] queued = _startQueue.ToArray();
            _startQueue.Clear();
            foreach (MonoBehaviour behaviour in queued)
            {
                if (behaviour.Destroyed || behaviour.StartCalled || !behaviour.EnableCalled)
                {
                    continue;
                }
                behaviour.StartCalled = true;
                SendLifecycleMessage(behaviour, "Start");
            }
        }

        private static void RunNextFrame()
        {
            Action[] actions = _nextFrame.ToArray();
            _nextFrame.Clear();
            foreach (Action action in actions)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static void RunMessage(string message)
        {
            foreach (MonoBehaviour behaviour in _behaviours.ToArray())
            {
                if (!behaviour.Destroyed && behaviour.StartCalled && behaviour.EnableCalled
                    && FindMessage(behaviour.GetType(), message) != null)
                {
                    SendLifecycleMessage(behaviour, message);
                }
            }
        }

        private static void RunOnGui()
        {
            _guiLabels.Clear();
            // Called once per frame here; Unity calls OnGUI several times per frame, once for each
            // GUI event such as layout and repaint.
            RunMessage("OnGUI");
            _pressedGuiLabel = null;
        }

        private static void RunDestroys()
        {
            float now = Time.time;
            foreach (PendingDestroy pending in _pendingDestroys.ToArray())
            {
                if (pending.Time <= now)
                {
                    _pendingDestroys.Remove(pending);
                    DestroyNow(pending.Target);
                }
            }
        }

        private static void RunSceneLoad()
        {
            if (_requestedScene < 0)
            {
                return;
            }
            int scene = _requestedScene;
            _requestedScene = -1;
            SceneLoadOperation[] operations = _sceneOperations.ToArray();
            _sceneOperations.Clear();
            try
            {
                Action<int> handler = SceneLoadRequested;
                if (handler != null)
                {
                    handler(scene);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            // Every load operation requested in this frame completes here, at the frame's end,
            // after SceneLoadRequested got only the last index asked for; Unity's LoadSceneAsync
            // finishes over later frames.
            foreach (SceneLoadOperation operation in operations)
            {
                operation.Complete();
            }
        }

        private static void Broadcast(string message, bool value)
        {
            foreach (MonoBehaviour behaviour in _behaviours.ToArray())
            {
                if (behaviour.Destroyed || !behaviour.gameObject.activeInHierarchy)
                {
                    continue;
                }
                MethodInfo method = FindMessage(behaviour.GetType(), message);
                if (method != null)
                {
                    Invoke(behaviour, method, new object[] { value });
                }
            }
        }

        internal static void SendLifecycleMessage(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = FindMessage(behaviour.GetType(), message);
            if (method != null)
            {
                // A message method that returns IEnumerator, such as a coroutine Start, only
                // creates the iterator here, so its body never runs; Unity starts such a method as
                // a coroutine.
                Invoke(behaviour, method, null);
            }
        }

        // Calls a method by name on a behaviour, as SendMessage does; returns whether it had one.
        internal static bool SendMessageTo(MonoBehaviour behaviour, string methodName, object value)
        {
            for (Type type = behaviour.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(MethodFlags))
                {
                    if (method.Name != methodName)
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == 0)
                    {
                        Invoke(behaviour, method, null);
                        return true;
                    }
                    if (parameters.Length == 1
                        && (value == null || parameters[0].ParameterType.IsInstanceOfType(value)))
                    {
                        Invoke(behaviour, method, new[] { value });
                        return true;
                    }
                }
            }
            return false;
        }

        private static void Invoke(MonoBehaviour behaviour, MethodInfo method, object[] arguments)
        {
            try
            {
                method.Invoke(behaviour, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        // Finds a message method (any visibility, inherited or overridden) as the engine does; OnApplicationPause/Focus take a bool.
        private static MethodInfo FindMessage(Type behaviourType, string message)
        {
            Dictionary<string, MethodInfo> methods;
            if (!_messageCache.TryGetValue(behaviourType, out methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                _messageCache[behaviourType] = methods;
            }
            MethodInfo found;
            if (methods.TryGetValue(message, out found))
            {
                return found;
            }
            Type[] parameterTypes = message == "OnApplicationPause" || message == "OnApplicationFocus"
                ? new[] { typeof(bool) }
                : Type.EmptyTypes;
            for (Type type = behaviourType; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                found = type.GetMethod(message, MethodFlags, null, parameterTypes, null);
                if (found != null)
                {
                    break;
                }
            }
            methods[message] = found;
            return found;
        }

        private sealed class PendingDestroy
        {
            public PendingDestroy(Object target, float time)
            {
                Target = target;
                Time = time;
            }

            public Object Target { get; private set; }

            public float Time { get; private set; }
        }

        private sealed class SceneLoadOperation : AsyncOperation
        {
            public void Complete()
            {
                SetDone();
            }
        }
    }
}
