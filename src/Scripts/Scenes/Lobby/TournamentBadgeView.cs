using UnityEngine;

namespace Assets.Scripts.Scenes.Lobby
{
    /// <summary>
    /// A tournament badge slot of the achievements dialog; the dialog only holds these, nothing
    /// fills them yet.
    /// </summary>
    public class TournamentBadgeView : MonoBehaviour
    {
    }
}
