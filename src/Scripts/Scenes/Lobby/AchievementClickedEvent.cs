/*
 * A UnityEvent carrying a string; AchievementView raises it with the clicked achievement's id.
 */
using UnityEngine.Events;

namespace Assets.Scripts.Scenes.Lobby
{
    public class AchievementClickedEvent : UnityEvent<string>
    {
    }
}
