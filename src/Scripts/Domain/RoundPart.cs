/*
 * Round phases in order; Start, not Null, is the zero default.
 */
namespace Assets.Scripts.Domain
{
    public enum RoundPart
    {
        Start,
        Middle,
        Finish,
        Null
    }
}
