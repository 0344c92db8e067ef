using UnityEngine;

namespace Assets.Scripts.UI.Skin
{
    /// <summary>
    /// Listens to the skin loaders registered with it and applies each SkinSet they load to the
    /// current skin: the latest asset of each element id wins.
    /// </summary>
    public class NewSkinManager : ISkinManagerService
    {
        private readonly SkinSet _currentSkin = new SkinSet();

        public void RegisterSkinLoader(INewSkinLoader loader)
        {
            loader.SkinLoaded += OnSkinLoaded;
        }

        public void UnRegisterSkinLoader(INewSkinLoader loader)
        {
            loader.SkinLoaded -= OnSkinLoaded;
        }

        private void OnSkinLoaded(object sender, SkinLoadedArgs e)
        {
            foreach (var element in e.SkinSet)
            {
                _currentSkin[element.Key] = element.Value;
            }
            Debug.LogFormat("Skin applied: {0}", string.Join(", ", e.SkinSet.Keys));
        }
    }
}
