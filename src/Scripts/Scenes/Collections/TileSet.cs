namespace Assets.Scripts.Scenes.Collections
{
    /// <summary>
    /// Tiles types.
    /// </summary>
    public enum TileSet
    {
        /// <summary>
        /// Base tile set.
        /// </summary>
        Base,

        /// <summary>
        /// Glass tile set.
        /// </summary>
        Glass,

        /// <summary>
        /// Stone tile set.
        /// </summary>
        Stone,

        /// <summary>
        /// Metal tile set.
        /// </summary>
        Metal,

        /// <summary>
        /// Jewel tile set.
        /// </summary>
        Jewel,

        /// <summary>
        /// Unique tile set.
        /// </summary>
        Unique
    }
}
