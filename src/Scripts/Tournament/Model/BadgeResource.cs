using Assets.Scripts.Domain;

namespace Assets.Scripts.Tournament.Model
{
    /// <summary>
    /// A badge a tournament can award, read from JSON {id, meta}. Meta may carry "lang", a
    /// comma-separated list of languages.
    /// </summary>
    public class BadgeResource : TournamentRewardInfo
    {
    }
}
