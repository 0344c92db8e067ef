/*
 * Binds a GameView factory whose Create call instantiates a fresh copy of the serialized prefab
 * and returns its GameView component, with injection applied.
 */
using Assets.Scripts.Scenes.Lobby;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Installers
{
    public class ArenaViewInstaller : MonoInstaller
    {
        [SerializeField] private GameView _arenaViewPrefab = null;

        public override void InstallBindings()
        {
            Container
                .BindFactory<GameView, GameView.ArenaViewFactory>()
                .FromComponentInNewPrefab(_arenaViewPrefab);
        }
    }
}
