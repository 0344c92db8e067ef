using System.Collections.Generic;

namespace Assets.Scripts.Tournament.Model
{
    /// <summary>
    /// Rewards of one tournament by place band. TurnamentId is spelt as the JSON key
    /// "turnamentId", so that Newtonsoft binds it.
    /// </summary>
    public class TournamentRewards
    {
        public string TurnamentId { get; set; }
        public List<TournamentPlaceReward> Rewards { get; set; }
    }
}
