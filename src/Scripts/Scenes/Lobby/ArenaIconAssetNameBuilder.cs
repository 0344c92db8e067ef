/*
 * Maps an arena resource id to a logo sprite name in the "arena_logo_sprites" bundle; for example,
 * "x" gives "logo_x".
 */
namespace Assets.Scripts.Scenes.Lobby
{
    public class ArenaIconAssetNameBuilder : IAssetNameBuilder
    {
        public string BundleName
        {
            get { return "arena_logo_sprites"; }
        }

        public string GetAssetName(string resourceId)
        {
            return string.Format("logo_{0}", resourceId);
        }
    }
}
