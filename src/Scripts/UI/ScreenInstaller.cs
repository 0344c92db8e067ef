/*
 * Binds the scene's screen manager and dialog manager instances in the Zenject container so other
 * components can receive them by injection.
 */
using UnityEngine;
using Zenject;

namespace Assets.Scripts.UI
{
    public class ScreenInstaller : MonoInstaller
    {
        [SerializeField]
        private ScreenManager _screenManager;


        [SerializeField]
        private DialogManager _dialogManager;


        public override void InstallBindings()
        {
            Container.Bind<ScreenManager>().ToSelf().FromInstance(_screenManager);
            Container.Bind<DialogManager>().ToSelf().FromInstance(_dialogManager);
        }
    }
}
