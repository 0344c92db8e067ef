namespace Assets.Scripts.Scenes.Lobby
{
    /// <summary>
    /// Ordered from worst to best after Unknown.
    /// </summary>
    public enum GameResult
    {
        /// <summary>
        /// Unknown result.
        /// </summary>
        Unknown,

        /// <summary>
        /// Lost.
        /// </summary>
        Defeat,

        /// <summary>
        /// Draw.
        /// </summary>
        Draw,

        /// <summary>
        /// Player was the best.
        /// </summary>
        Win
    }
}
