/*
 * Registers main-game scene objects assigned in the inspector with Zenject. The word and char-set
 * controllers are bound as themselves and then exposed through interfaces with FromResolve, so the
 * interface and the concrete type resolve to the same object. The four power-up controllers share
 * one base type and differ only by their PowerUp id, so consumers must inject them with the
 * matching id.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Scenes.MainGame;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Installers
{
    public class MainSceneComponentsInstaller : MonoInstaller
    {
        [SerializeField] private CharSetController _charSetController;

        [SerializeField] private PowerUpControllerBase _addTime;
        [SerializeField] private PowerUpControllerBase _bonusChar;
        [SerializeField] private PowerUpControllerBase _showWords;
        [SerializeField] private PowerUpControllerBase _help;

        [SerializeField] private WordController _wordController;
        [SerializeField] private PlayersInitializer _playersInitializer;
        [SerializeField] private GameTimer _gameTimer;

        public override void InstallBindings()
        {
            Container.Bind<GameTimer>().ToSelf().FromInstance(_gameTimer).AsSingle();
            // Has no AsSingle, but FromInstance still always returns this one inspector object.
            Container.Bind<WordController>().ToSelf().FromInstance(_wordController);
            Container.Bind<IEnteredWordController>().To<WordController>().FromResolve();

            Container.Bind<CharSetController>().ToSelf().FromInstance(_charSetController).AsSingle();
            Container.Bind<ICharInputController>().To<CharSetController>().FromResolve();

            // An injection point that asks for PowerUpControllerBase without an id matches none of
            // these four bindings.
            Container.Bind<PowerUpControllerBase>().WithId(PowerUp.AddTime).To<PowerUpControllerBase>().FromInstance(_addTime);
            Container.Bind<PowerUpControllerBase>().WithId(PowerUp.BonusChar).To<PowerUpControllerBase>().FromInstance(_bonusChar);
            Container.Bind<PowerUpControllerBase>().WithId(PowerUp.Help).To<PowerUpControllerBase>().FromInstance(_help);
            Container.Bind<PowerUpControllerBase>().WithId(PowerUp.ShowWords).To<PowerUpControllerBase>().FromInstance(_showWords);

            Container.Bind<UserPowerUpsController>().AsSingle();

            Container.BindInstance(_playersInitializer);

            // NonLazy creates the back-button handler when the container starts, even if nothing
            // injects it.
            Container.Bind<GameProcessBackButtonHandler>().AsSingle().NonLazy();
        }
    }
}
