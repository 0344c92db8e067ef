/*
 * Contract for turning a double into the text shown for it.
 */
namespace Assets.Scripts.UI.Utils
{
    public interface INumberFormatter
    {
        string Format(double number);
    }
}
