/*
 * Picks a table skin for the arena of the current game and publishes it as a SkinSet. The loader
 * registers itself with the skin manager on injection. It loads on every starting or restored
 * game, using that game's arena id, and raises SkinLoaded with sprites keyed by element id.
 */
using System;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.UI.Skin;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    public class GameSkinLoader: MonoBehaviour, INewSkinLoader
    {
        [SerializeField]
        private TableSkinSettings _skin1;
        
        [SerializeField]
        private TableSkinSettings _skin2;
        
        [SerializeField]
        private TableSkinSettings _skin3;
        
        [SerializeField]
        private TableSkinSettings _skin4;
        
        [SerializeField]
        private TableSkinSettings _skin5;
        
        [SerializeField]
        private TableSkinSettings _skin6;

        private IGameController _gameController;
        private ISkinManagerService _skinManagerService;

        public event EventHandler<SkinLoadedArgs> SkinLoaded;
        
        [Inject]
        private void Init(IGameController gameController, ISkinManagerService skinManagerService)
        {
            _skinManagerService = skinManagerService;
            _gameController = gameController;
            _skinManagerService.RegisterSkinLoader(this);

            _gameController.StartingGame += OnArenaSelected;
            _gameController.RestoringGame += OnArenaSelected;
        }

        /// <summary>
        /// Undoes everything Init set up, so neither the manager nor the game controller keeps a
        /// reference to a destroyed loader.
        /// </summary>
        private void OnDestroy()
        {
            _skinManagerService.UnRegisterSkinLoader(this);
            _gameController.StartingGame -= OnArenaSelected;
            _gameController.RestoringGame -= OnArenaSelected;
        }

        private void OnArenaSelected(object sender, StartingGameArgs e)
        {
            Load(e.ArenaId);
        }

        /// <summary>
        /// Maps arena ids onto the six serialized skins, with some ids sharing one, such as minsk
        /// and private. An id not listed loads nothing and raises no event.
        /// </summary>
        public void Load(string skinId)
        {
            switch (skinId)
            {
                case "minsk":
                case "private":
                    Load(_skin1);
                    break;
                case "miami":
                    Load(_skin2);
                    break;
                case "monaco":
                case "paris":
                    Load(_skin3);
                    break;
                case "moscow":
                    Load(_skin4);
                    break;
                case "lv":
                    Load(_skin5);
                    break;
                case "playoff":
                    Load(_skin6);
                    break;
            }
        }

        private void Load(TableSkinSettings settings)
        {
            // A skin slot left empty in the inspector is skipped without raising SkinLoaded.
            if(settings == null) return;
            
            // Builds a new set on each load, adding each element's sprite under its ElementId in
            // the order the settings list them.
            var skin = new SkinSet();
            foreach (var element in settings.Elements)
            {
                skin.Add(element.ElementId, element.Sprite);
            }
            
            OnSkinLoaded(new SkinLoadedArgs(skin));
        }
        
        protected virtual void OnSkinLoaded(SkinLoadedArgs e)
        {
            SkinLoaded?.Invoke(this, e);
        }
    }
}
