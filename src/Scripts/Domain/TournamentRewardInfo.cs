/*
 * Tournament reward whose Order is read as an integer from the order meta value.
 */
namespace Assets.Scripts.Domain
{
    public class TournamentRewardInfo : EntityBase
    {
        public int Order => GetMetaValueAsInt("order");
    }
}
