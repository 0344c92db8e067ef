/*
 * Two price kinds: Soft is the zero default, Hard is one.
 */
namespace Assets.Scripts.Domain
{
    public enum PriceType
    {
        Soft,
        Hard
    }
}
