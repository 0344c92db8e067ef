/*
 * Reward tiers, implicitly numbered Gold = 0 through Purple = 3.
 */
namespace Assets.Scripts.Scenes.Lobby
{
    public enum RewardType
    {
        Gold,
        Silver,
        Bronze,
        Purple
    }
}
