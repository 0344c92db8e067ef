/*
 * Supplies a background sprite as a skin: Load finds the entry in Backs whose ArenaId matches this
 * ArenaId (case-insensitive), stores its sprite under SkinId in a SkinSet, and raises SkinLoaded
 * synchronously with that set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UI.Skin;
using UnityEngine;

namespace Assets.Scripts.Scenes.Results
{
    /// <summary>
    /// Загрузчик скинов фона в окне результатов.
    /// </summary>
    public class BackgroundSkinLoader : MonoBehaviour, INewSkinLoader
    {
        public string ArenaId;
        [Serializable]
        public struct Back {
            public string ArenaId;
            public Sprite Sprite;
        }
        public Back[] Backs;
        public string SkinId;
        
        public void Load()
        {
            if (string.IsNullOrEmpty(ArenaId))
            {
                throw new ArgumentException("RoundName is empty, nothing to load");
            }
            
            // First throws InvalidOperationException when no entry in Backs matches, so every
            // arena that can be loaded needs an entry in Backs.
            var loadedSkins = new Dictionary<string, object>
            {
                { SkinId, Backs.First(b => ArenaId.Equals(b.ArenaId, StringComparison.InvariantCultureIgnoreCase)).Sprite }
            };
            
            OnSkinLoaded(new SkinLoadedArgs(new SkinSet(loadedSkins)));
        }
        
        public event EventHandler<SkinLoadedArgs> SkinLoaded;
        
        protected virtual void OnSkinLoaded(SkinLoadedArgs e)
        {
            // Handlers run on the caller's thread during Load; with no subscribers the event is
            // dropped.
            EventHandler<SkinLoadedArgs> handler = SkinLoaded;
            handler?.Invoke(this, e);
        }
    }
}
