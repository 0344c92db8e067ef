/*
 * Maps an arena resource id to a background sprite name in the "arena_background_sprites" bundle;
 * for example, "x" gives "background_x".
 */
namespace Assets.Scripts.Scenes.Lobby
{
    public class BackgroundSpriteAssetNameBuilder : IAssetNameBuilder
    {
        public string BundleName
        {
            get { return "arena_background_sprites"; }
        }

        public string GetAssetName(string resourceId)
        {
            return string.Format("background_{0}", resourceId);
        }
    }
}
