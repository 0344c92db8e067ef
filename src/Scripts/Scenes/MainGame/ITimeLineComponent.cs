/*
 * Timeline piece with a settable duration in seconds, started from a state at a time offset.
 */
namespace Assets.Scripts.Scenes.MainGame
{
    public interface ITimeLineComponent
    {
        float DurationSec { get; set; }

        void StartFrom(GameTimeLineDetector state, float timeOffset);
    }
}
