namespace Assets.Scripts.Scenes.MainGame
{
    /// <summary>
    /// Game states.
    /// </summary>
    public enum ClientGameState
    {
        /// <summary>
        /// Initial state. Initializig all controllers.
        /// </summary>
        Init,

        /// <summary>
        /// State before the round starts.
        /// </summary>
        PreRound,

        /// <summary>
        /// Main game state.
        /// </summary>
        Round,

        /// <summary>
        /// Final state of round. Wait until server gain results.
        /// </summary>
        RoundFinalization,

        /// <summary>
        /// Round results.
        /// </summary>
        PostRound,

        /// <summary>
        /// Game results.
        /// </summary>
        GameResult,

        /// <summary>
        /// Game postprocessing: return money, show ads....
        /// </summary>
        PostGame
    }
}
