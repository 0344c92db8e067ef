namespace Assets.Scripts.Leaderboard.Model
{
    /// <summary>
    /// Leaderboard statistics: Intelligence is the zero default, Gold is one.
    /// </summary>
    public enum StatisticType
    {
        Intelligence,
        Gold
    }
}
