// Stand-in for Zenject's ProjectContext, SceneContext and their kernels (library not available here).

// How the host uses them:
//   ProjectContext project = new ProjectContext();   // once per run; sets ProjectContext.Instance and makes the
//                                                    // GameObject "ProjectContext" (DontDestroyOnLoad), under which
//                                                    // project-level new GameObjects go
//   project.Run(new MonoInstaller[] { project.GameObject.AddComponent<ProjectInstaller>() });
//
//   SceneContext scene = new SceneContext();          // its container's parent is ProjectContext.Instance.Container
//   scene.Run(monoInstallers, installers, behaviours);
//       monoInstallers: the scene's MonoInstaller components, serialized fields already filled;
//       installers: plain InstallerBase instances to run too (may be null);
//       behaviours: the scene's MonoBehaviours, created under an inactive root; activate that root after Run so
//       their Awake/OnEnable come after injection. SceneContext.GetInjectableMonoBehaviours(root) lists a root's
//       MonoBehaviours in the order to inject them (children first).
//   scene.Dispose();                                  // before tearing the scene down (and on reload)
//
// Run does, in order: inject the installers' Container; every InstallBindings (all bindings exist before anything
// resolves); inject the queued objects (the behaviours, FromInstance/BindInstance objects, QueueForInject); resolve
// the NonLazy bindings; build the objects bound to IInitializable, ITickable and IDisposable in this container;
// add a ContextKernel component (a new GameObject) whose Update ticks the ITickables each frame; call Initialize on
// the IInitializables. Dispose calls Dispose on the IDisposables (last bound first) and destroys the kernel.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public abstract class Context
    {
        private List<IDisposable> _disposables = new List<IDisposable>();
        private GameObject _kernelObject;

        protected Context(DiContainer container)
        {
            Container = container;
        }

        public DiContainer Container { get; private set; }

        public void Run(IEnumerable<MonoInstaller> monoInstallers, IEnumerable<InstallerBase> installers = null,
            IEnumerable<MonoBehaviour> behaviours = null)
        {
            if (behaviours != null)
            {
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    Container.QueueForInject(behaviour);
                }
            }
            if (monoInstallers != null)
            {
                foreach (MonoInstaller installer in monoInstallers)
                {
                    Container.Inject(installer);
                }
                foreach (MonoInstaller installer in monoInstallers)
                {
                    installer.InstallBindings();
                }
            }
            if (installers != null)
            {
                foreach (InstallerBase installer in installers)
                {
                    Container.Inject(installer);
                    installer.InstallBindings();
                }
            }

            Container.FlushInjectQueue();
            Container.ResolveNonLazy();
            List<IInitializable> initializables = Container.ResolveAllLocal<IInitializable>();
            List<ITickable> tickables = Container.ResolveAllLocal<ITickable>();
            _disposables = Container.ResolveAllLocal<IDisposable>();

            _kernelObject = new GameObject(GetType().Name + "Kernel");
            _kernelObject.transform.SetParent(Container.DefaultParent, false);
            _kernelObject.AddComponent<ContextKernel>().Tickables = tickables;

            foreach (IInitializable initializable in initializables)
            {
                initializable.Initialize();
            }
        }

        public virtual void Dispose()
        {
            List<IDisposable> disposables = _disposables;
            _disposables = new List<IDisposable>();
            for (int i = disposables.Count - 1; i >= 0; i--)
            {
                try
                {
                    disposables[i].Dispose();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            if (_kernelObject != null)
            {
                UnityEngine.Object.Destroy(_kernelObject);
                _kernelObject = null;
            }
        }
    }

    public sealed class ProjectContext : Context
    {
        public ProjectContext()
            : base(new DiContainer())
        {
            GameObject = new GameObject("ProjectContext");
            UnityEngine.Object.DontDestroyOnLoad(GameObject);
            Container.DefaultParent = GameObject.transform;
            Instance = this;
        }

        public static ProjectContext Instance { get; private set; }

        public GameObject GameObject { get; private set; }

        public override void Dispose()
        {
            base.Dispose();
            UnityEngine.Object.Destroy(GameObject);
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }

    public sealed class SceneContext : Context
    {
        public SceneContext()
            : base(new DiContainer(ProjectContext.Instance != null ? ProjectContext.Instance.Container : null))
        {
        }

        public static List<MonoBehaviour> GetInjectableMonoBehaviours(GameObject root)
        {
            return DiContainer.CollectMonoBehaviours(root);
        }
    }

    /// <summary>Created by a context on its own GameObject; ticks the context's ITickables every frame.</summary>
    public class ContextKernel : MonoBehaviour
    {
        internal List<ITickable> Tickables { get; set; }

        private void Update()
        {
            if (Tickables == null)
            {
                return;
            }
            foreach (ITickable tickable in Tickables)
            {
                tickable.Tick();
            }
        }
    }
}
