/*
 * Game events: StartGame, StopGame, BonusCharActivated and AddedTime.
 */
namespace Assets.Scripts.Domain
{
    public enum GameEvent
    {
        StartGame,
        StopGame,
        BonusCharActivated,
        AddedTime
    }
}
