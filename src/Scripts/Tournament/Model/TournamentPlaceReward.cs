using Assets.Scripts.Domain.Dto.Resources;

namespace Assets.Scripts.Tournament.Model
{
    /// <summary>
    /// The reward for the places MinPlace..MaxPlace, both included. Bage (spelt as the JSON key
    /// "bage") is the id of a BadgeResource, or null when the band gives no badge.
    /// </summary>
    public class TournamentPlaceReward
    {
        public int MinPlace { get; set; }
        public int MaxPlace { get; set; }
        public ConsumableResource Reward { get; set; }
        public string Bage { get; set; }
    }
}
