namespace Assets.Scripts.Tournament.Model
{
    /// <summary>
    /// A player's standing in a tournament, as the tournament service saves it. Callers only pass
    /// it along; nothing reads a member of it yet.
    /// </summary>
    public class PlayerRanking
    {
    }
}
