/*
 * Shortens a player name that is longer than maxLength to its first space-separated word. A
 * maxLength of 0, a null or empty name, a name within the limit, or a name made only of spaces is
 * returned unchanged.
 */
using System;

namespace Assets.Scripts.UI.Utils
{
    public static class PlayerNameFormatter
    {
        public static string Format(string name, int maxLength)
        {
            if (maxLength == 0 || String.IsNullOrEmpty(name))
                return name;

            if (name.Length <= maxLength)
                return name;

            string[] parts = name.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return name;

            // The first word itself is not cut, so the result can still be longer than maxLength:
            // "Alexander Smith" with 5 gives "Alexander".
            return parts[0];
        }
    }
}
