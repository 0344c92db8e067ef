namespace Assets.Scripts.UI.Skin
{
    /// <summary>
    /// Provides the skin of the tile set the player has selected.
    /// </summary>
    public interface ISelectedTileSkinProvider
    {
    }
}
