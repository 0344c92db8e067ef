/*
 * A purchasable resource with per-type stack counts and a USD price.
 */
namespace Assets.Scripts.Domain.Dto.Resources
{
    public class ConsumableResource : ResourceBase
    {
        public StackCount[] Counts { get; set; }
        public float PriceUsd { get; set; }
    }
}
