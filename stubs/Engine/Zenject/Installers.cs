// Stand-in for Zenject's installers (library not available here): Installer<T> classes and MonoInstaller components.
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// Install has the container create the TDerived installer and then runs its InstallBindings.
    /// </summary>
    public abstract class InstallerBase
    {
        [Inject]
        private DiContainer _container = null;

        protected DiContainer Container
        {
            get { return _container; }
        }

        public abstract void InstallBindings();
    }

    public abstract class Installer<TDerived> : InstallerBase
        where TDerived : Installer<TDerived>
    {
        public static void Install(DiContainer container)
        {
            container.Instantiate<TDerived>().InstallBindings();
        }
    }

    public class MonoInstaller : MonoBehaviour
    {
        [Inject]
        private DiContainer _container = null;

        protected DiContainer Container
        {
            get { return _container; }
        }

        public virtual void InstallBindings()
        {
        }
    }
}
