using System.Collections.Generic;

namespace Assets.Scripts.UI.Utils
{
    /// <summary>
    /// Assigns a property's backing field and reports whether the value changed, so a setter can
    /// redraw only on a change.
    /// </summary>
    public static class PropertySetter
    {
        public static bool SetClass<T>(ref T currentValue, T newValue) where T : class
        {
            if (EqualityComparer<T>.Default.Equals(currentValue, newValue))
            {
                return false;
            }

            currentValue = newValue;
            return true;
        }

        public static bool SetStruct<T>(ref T currentValue, T newValue) where T : struct
        {
            if (EqualityComparer<T>.Default.Equals(currentValue, newValue))
            {
                return false;
            }

            currentValue = newValue;
            return true;
        }
    }
}
