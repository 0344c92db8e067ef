namespace Assets.Scripts.UI
{
    /// <summary>
    /// The screens ScreenManager shows, one at a time.
    /// </summary>
    public enum GameScreen
    {
        Lobby,
        Game,
        Result,
        TileSets,
        Tiles,
        Search,
        PlayoffSearch,
        Replay,
        Shop,
        Leaderboards,
        Quests
    }
}
