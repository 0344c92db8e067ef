// Does the engine's part for the game: the project context, the scene (built again on SceneManager.LoadSceneAsync),
// frames at about 30 a second in real time, and the player's commands. Program.cs and the tests drive it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Owns one run of the game. Start builds the project context and then the scene; RunFrames and
    /// Wait advance the engine in real time; Execute turns a command line into simulated input;
    /// Stop disposes both contexts. A scene load requested through EngineRuntime calls Reload,
    /// which rebuilds only the scene and keeps the project context.
    /// </summary>
    public sealed class GameHost
    {
        public const float FrameSeconds = 1f / 30f;

        /// <summary>
        /// Caps the delta passed to EngineRuntime.Frame, so a long gap between frames arrives as
        /// one bounded step. For example, 2 s since the last frame is passed as 0.333 s.
        /// </summary>
        private const float MaxDeltaTime = 1f / 3f;

        /// <summary>
        /// This is the real-time base that Start restarts. _lastFrame is measured in its seconds.
        /// </summary>
        private readonly Stopwatch _clock = new Stopwatch();
        private GameTypes _types;
        private ProjectContext _project;
        private SceneContext _scene;
        private SceneSpec _spec;
        /// <summary>
        /// Clock time in seconds of the last frame run. Start sets it to zero.
        /// </summary>
        private double _lastFrame;
        private bool _quit;

        // The main scene's container, for tests that reach the game's services as the scene joins them.
        public DiContainer SceneContainer
        {
            // Null until BuildScene assigns _scene, and null again after TearDownScene.
            get { return _scene == null ? null : _scene.Container; }
        }

        // True after `quit` or Application.Quit.
        public bool Finished
        {
            get { return _quit || EngineRuntime.QuitRequested; }
        }

        /// <summary>
        /// Unknown names throw, listing every scene in SceneTable. The steps run in order: reset
        /// the runtime, write the spec's prefs, hook scene loads, run the project context, build
        /// the scene, and start the clock.
        /// </summary>
        public void Start(string sceneName = "main")
        {
            if (!SceneTable.Scenes.TryGetValue(sceneName, out _spec))
            {
                throw new ArgumentException("No scene " + sceneName + "; scenes: " + string.Join(", ", SceneTable.Scenes.Keys));
            }
            // Runs before the prefs are written, so engine state from any earlier run is cleared
            // first and the new prefs are not wiped.
            EngineRuntime.ResetAll();
            // A spec with null Prefs writes none.
            foreach (var pref in _spec.Prefs ?? new Dictionary<string, string>())
            {
                PlayerPrefs.SetString(pref.Key, pref.Value);
            }
            _quit = false;
            _types = new GameTypes();
            // The requested index is ignored: any scene load rebuilds this same spec.
            EngineRuntime.SceneLoadRequested = index => Reload();
            // The project context survives scene loads (its objects sit under its own root).
            _project = new ProjectContext();
            // Null when neither the game assembly nor UnityEngine has a type of this name.
            Type installer = _types.Find("ProjectInstaller");
            // The project context runs inside a scene-load bracket. EndSceneLoad sits in finally,
            // so the bracket always closes. An installer exception is only logged, so the scene is
            // still built.
            EngineRuntime.BeginSceneLoad();
            try
            {
                if (installer == null)
                {
                    Debug.LogWarning("host: ProjectInstaller is not in the build; the project context goes without it");
                }
                _project.Run(installer == null
                    ? new MonoInstaller[0]
                    : new[] { (MonoInstaller)_project.GameObject.AddComponent(installer) });
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                EngineRuntime.EndSceneLoad();
            }
            // The clock restarts after the build, so loading time does not count toward the first
            // frame. With _lastFrame at 0, the first frame runs FrameSeconds after this point.
            BuildScene();
            _clock.Restart();
            _lastFrame = 0;
        }

        /// <summary>
        /// Tears down in reverse order of Start: the scene first, then the project context, then
        /// the engine state.
        /// </summary>
        public void Stop()
        {
            TearDownScene();
            if (_project != null)
            {
                _project.Dispose();
                _project = null;
            }
            EngineRuntime.ResetAll();
        }

        // Runs frames in real time, about 30 a second.
        public void RunFrames(int count)
        {
            // Returns early once Finished turns true, even with frames still to run.
            for (int i = 0; i < count && !Finished; i++)
            {
                // Sleeps only for what remains of the frame. For example, with the last frame at
                // 1.000 s and now 1.010 s, it waits about 0.023 s. If the frame is already late,
                // it does not sleep.
                double wait = _lastFrame + FrameSeconds - _clock.Elapsed.TotalSeconds;
                if (wait > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
                double now = _clock.Elapsed.TotalSeconds;
                // Clamps the delta between 1 ms and MaxDeltaTime, so game code never receives a
                // zero or negative delta.
                float delta = (float)Math.Min(MaxDeltaTime, Math.Max(now - _lastFrame, 0.001));
                _lastFrame = now;
                EngineRuntime.Frame(delta);
            }
        }

        // Runs frames for the given real time.
        public void Wait(float seconds)
        {
            // The do-while always runs at least one frame, even for zero or negative seconds.
            double end = _clock.Elapsed.TotalSeconds + seconds;
            do
            {
                RunFrames(1);
            }
            while (_clock.Elapsed.TotalSeconds < end && !Finished);
        }

        // Runs one command line and returns what it prints.
        public string Execute(string line)
        {
            // Splits only at the first space, so a command's argument may contain spaces. For
            // example, "type Box/Name Bob Smith" gives "type" and "Box/Name Bob Smith". A null or
            // blank line returns an empty string.
            string[] words = (line ?? "").Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return "";
            }
            string rest = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                switch (words[0])
                {
                    case "click":
                        return Click(rest);
                    case "tap":
                        return Tap(rest);
                    case "call":
                        return Call(rest);
                    case "type":
                        return TypeText(rest);
                    // Sends Escape key-up, then runs a frame so the game's handlers see the key
                    // before the command returns.
                    case "back":
                        EngineRuntime.PressKeyUp(KeyCode.Escape);
                        RunFrames(1);
                        return "back";
                    case "gui":
                        return Gui(rest);
                    case "pause":
                        // bool.Parse accepts only true or false, in any case. Other input falls
                        // into the catch below.
                        EngineRuntime.SendApplicationPause(bool.Parse(rest));
                        RunFrames(1);
                        return "pause " + rest;
                    case "wait":
                        // Uses the invariant culture, so "0.5" parses the same under any locale.
                        Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                        return "";
                    case "show":
                        return new SceneView(_project.GameObject).Show();
                    case "quit":
                        _quit = true;
                        return "";
                    default:
                        return "unknown command: " + words[0] + " (click, call, type, tap, back, gui, pause, wait, show, quit)";
                }
            }
            catch (Exception e)
            {
                // Reflection wraps the game's exception in TargetInvocationException; one level is
                // unwrapped so the game's own message shows. ArgumentException is reported as a
                // usage problem without logging. Any other exception is logged and prefixed with
                // its type name.
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                if (!(inner is ArgumentException))
                {
                    Debug.LogException(inner);
                }
                return "error: " + (inner is ArgumentException ? "" : inner.GetType().Name + ": ") + inner.Message;
            }
        }

        /// <summary>
        /// The builder creates and fills the scene's objects, and the scene context runs its
        /// installers and injects its behaviours. Then the optional StartCall resolves its contract
        /// from the container and invokes the method with no arguments. All of this happens inside
        /// the scene-load bracket.
        /// </summary>
        private void BuildScene()
        {
            SceneBuilder builder = new SceneBuilder(_types);
            EngineRuntime.BeginSceneLoad();
            try
            {
                builder.Build(_spec);
                _scene = new SceneContext();
                _scene.Run(builder.MonoInstallers, builder.Installers, builder.Behaviours);
                if (_spec.StartCall != null)
                {
                    // Only the first two parts are used. For example, "IGame.Run" resolves IGame
                    // and calls its Run method.
                    string[] call = _spec.StartCall.Split('.');
                    Type contract = _types.Find(call[0]);
                    contract.GetMethod(call[1]).Invoke(_scene.Container.Resolve(contract), null);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                EngineRuntime.EndSceneLoad();
            }
            // Hiding happens after the load bracket has closed, and even if the build threw, so
            // these objects go through the load active and are hidden afterwards.
            foreach (GameObject hidden in builder.HiddenOnLoad)
            {
                hidden.SetActive(false);
            }
        }

        /// <summary>
        /// Disposes the scene context, then destroys every root object except the project context's
        /// own. This is what lets the project context survive a reload.
        /// </summary>
        private void TearDownScene()
        {
            if (_scene != null)
            {
                _scene.Dispose();
                _scene = null;
            }
            foreach (GameObject root in EngineRuntime.GetRootGameObjects())
            {
                if (_project == null || root != _project.GameObject)
                {
                    Object.DestroyImmediate(root);
                }
            }
        }

        private void Reload()
        {
            Debug.Log("host: loading the scene again");
            TearDownScene();
            BuildScene();
        }

        /// <summary>
        /// Each command resolves its paths through a new SceneView over the project context's
        /// object.
        /// </summary>
        private GameObject Find(string path)
        {
            return new SceneView(_project.GameObject).Find(path);
        }

        /// <summary>
        /// Refuses inactive objects, and objects whose Selectable is disabled or not interactable.
        /// An active object with no Selectable counts as clickable. Each handler gets its own new
        /// PointerEventData.
        /// </summary>
        private string Click(string path)
        {
            GameObject target = Find(path);
            Selectable selectable = target.GetComponent<Selectable>();
            if (!target.activeInHierarchy || (selectable != null && (!selectable.enabled || !selectable.IsInteractable())))
            {
                return "not clickable (inactive or not interactable): " + path;
            }
            IPointerClickHandler[] handlers = target.GetComponents<IPointerClickHandler>();
            if (handlers.Length == 0)
            {
                return "nothing to click on " + path;
            }
            foreach (IPointerClickHandler handler in handlers)
            {
                handler.OnPointerClick(new PointerEventData());
            }
            return "clicked " + path;
        }

        /// <summary>
        /// Unlike Click, Tap does no activity or interactability check. It calls every pointer-down
        /// handler before any click handler, and reports "tapped" even when no handler exists.
        /// </summary>
        private string Tap(string path)
        {
            GameObject target = Find(path);
            foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>())
            {
                handler.OnPointerDown(new PointerEventData());
            }
            foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
            {
                handler.OnPointerClick(new PointerEventData());
            }
            return "tapped " + path;
        }

        /// <summary>
        /// The path ends at the first space, and the rest, spaces included, becomes the field text.
        /// The field is searched for among the object's children, inactive ones included. With no
        /// text given, the field is set to empty.
        /// </summary>
        private string TypeText(string rest)
        {
            string[] parts = rest.Split(new[] { ' ' }, 2);
            TMP_InputField field = Find(parts[0]).GetComponentInChildren<TMP_InputField>(true);
            if (field == null)
            {
                return "no input field at " + parts[0];
            }
            field.text = parts.Length > 1 ? parts[1] : "";
            return "typed into " + parts[0];
        }

        private string Gui(string label)
        {
            if (label.Length == 0)
            {
                // An empty label lists the available buttons instead of pressing one.
                return "gui buttons: " + string.Join(" | ", EngineRuntime.GuiLabels);
            }
            EngineRuntime.PressGuiButton(label);
            RunFrames(1);
            return "pressed gui " + label;
        }

        // Invokes a method by name on a component of the object, as an inspector-wired event would.
        private string Call(string rest)
        {
            // Here every argument is split at spaces, so no single argument can contain a space.
            string[] parts = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 2)
            {
                return "usage: call <path> <Method> [args]";
            }
            // Components are tried in GetComponents order, and the first one with a fitting method
            // is invoked.
            string[] args = parts.Skip(2).ToArray();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (Component component in Find(parts[0]).GetComponents<Component>())
            {
                // A method fits when its name matches and every parameter past the given arguments
                // is optional. For example, two arguments match Foo(int a, string b, bool c =
                // false) but not Foo(int a).
                MethodInfo method = component.GetType().GetMethods(flags).FirstOrDefault(m => m.Name == parts[1]
                    && m.GetParameters().Length >= args.Length && m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
                if (method == null)
                {
                    continue;
                }
                ParameterInfo[] parameters = method.GetParameters();
                object[] values = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    Type type = parameters[i].ParameterType;
                    // Each parameter takes one of four values. Missing arguments take the
                    // parameter's default. Enums parse case-insensitively. Component parameters
                    // are given as a path, resolved to that object's component of the parameter
                    // type. Anything else goes through Convert.ChangeType with the invariant
                    // culture.
                    values[i] = i >= args.Length ? parameters[i].DefaultValue
                        : type.IsEnum ? Enum.Parse(type, args[i], true)
                        : typeof(Component).IsAssignableFrom(type) ? Find(args[i]).GetComponent(type)
                        : Convert.ChangeType(args[i], type, CultureInfo.InvariantCulture);
                }
                object result = method.Invoke(component, values);
                return "called " + component.GetType().Name + "." + method.Name + (result != null ? " -> " + result : "");
            }
            return "no method " + parts[1] + " with " + args.Length + " argument(s) on " + parts[0];
        }
    }
}
