/*
 * Values are NotOffered = 0 and Rated = 1, then Postponed = 2 and Rejected = 3.
 */
namespace Assets.Scripts.Scenes.Lobby
{
    public enum RateAppOfferResult
    {
        NotOffered,

        Rated = 1,

        Postponed,

        Rejected,
    }
}
