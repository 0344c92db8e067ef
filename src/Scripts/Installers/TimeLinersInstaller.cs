/*
 * Makes the round-flow handler components assigned in the inspector available for injection by
 * their concrete types. Each binding hands out the given scene object itself. Nothing here adds
 * interface bindings, ids or eager creation, so consumers must request these exact handler types.
 */
using Assets.Scripts.Scenes.MainGame.TimeLiners;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Installers
{
    public class TimeLinersInstaller : MonoInstaller
    {
        [SerializeField] private PreRoundHandler _preRoundHandler;
        [SerializeField] private RoundHandler _roundHandler;
        [SerializeField] private RoundResultHandler _roundResultHandler;
        /// <summary>
        /// The serialized fields are listed in a different order from the bindings, but binding
        /// order has no effect on what gets resolved.
        /// </summary>
        [SerializeField] private LastSecondHandler _lastSecondHandler;
        [SerializeField] private GameResultHandler _gameResultHandler;
        [SerializeField] private PlayoffResultHandler _playoffResultHandler;

        public override void InstallBindings()
        {
            Container.Bind<PreRoundHandler>().ToSelf().FromInstance(_preRoundHandler);
            Container.Bind<RoundHandler>().ToSelf().FromInstance(_roundHandler);
            Container.Bind<RoundResultHandler>().ToSelf().FromInstance(_roundResultHandler);
            Container.Bind<GameResultHandler>().ToSelf().FromInstance(_gameResultHandler);
            Container.Bind<LastSecondHandler>().ToSelf().FromInstance(_lastSecondHandler);
            Container.Bind<PlayoffResultHandler>().ToSelf().FromInstance(_playoffResultHandler);
        }
    }
}
