/*
 * Turns numbers into display text. Every formatter uses a space as the group separator and a dot
 * as the decimal separator, and the scaled ones switch to M, B or k suffixes above set limits.
 * NumberFormatter holds one shared instance of each formatter and maps a NumberFormat value to it.
 * PluralFormsUtil picks a plural-form index from the current I2 localization language code and
 * returns that entry of a JSON string array.
 */
using System.Globalization;
using I2.Loc;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    public class NumberFormatter
    {
        static NumberFormatter()
        {
            Delimited = new DelimitedNumberFormatter();
            Scaled = new ScaledNumberFormatter();
            ScaledThousands = new ScaledThousandsNumberFormatter();
            Simple = new SimpleNumberFormatter();
        }

        public static INumberFormatter Delimited { get; private set; }
        public static INumberFormatter Scaled { get; private set; }
        public static INumberFormatter ScaledThousands { get; private set; }
        public static INumberFormatter Simple { get; private set; }

        /// <summary>
        /// Simple is returned for NumberFormat.Simple and for any value not listed.
        /// </summary>
        public static INumberFormatter GetFormatter(NumberFormat format)
        {
            switch (format)
            {
                case NumberFormat.Delimited:
                    return Delimited;

                case NumberFormat.Scaled:
                    return Scaled;

                case NumberFormat.ScaledThousands:
                    return ScaledThousands;

                case NumberFormat.Simple:
                default:
                    return Simple;
            }
        }
    }

    public class SimpleNumberFormatter : INumberFormatter
    {
        public string Format(double number)
        {
            // Rounds to a whole number with no grouping, for example 1234.6 gives "1235".
            return number.ToString("F0");
        }
    }

    public class DelimitedNumberFormatter : INumberFormatter
    {
        public string Format(double number)
        {
            var formatInfo = new NumberFormatInfo { NumberGroupSeparator = " ", NumberDecimalSeparator = "." };
            // The "#,#0" pattern groups by thousands and always prints at least one digit, for
            // example 1234567 gives "1 234 567" and 0 gives "0".
            return string.Format(formatInfo, "{0:#,#0}", number);
        }
    }

    public class ScaledNumberFormatter : INumberFormatter
    {
        public string Format(double number)
        {
            var formatInfo = new NumberFormatInfo { NumberGroupSeparator = " ", NumberDecimalSeparator = "." };

            if (number >= 1e9)
            {
                // Each comma right before the decimal point divides by 1000, so three of them
                // scale by 1e9 and at most one optional decimal is kept: 2500000000 gives "2.5B"
                // and 1234567890123 gives "1 234.6B".
                return string.Format(formatInfo, "{0:#,#,,,.#}B", number);
            }

            if (number >= 1e6)
            {
                // Two scaling commas divide by 1e6: 3400000 gives "3.4M", and 1000000 gives "1M"
                // because the optional decimal and its point are left out.
                return string.Format(formatInfo, "{0:#,#,,.#}M", number);
            }

            return string.Format(formatInfo, "{0:#,#0}", number);
        }
    }

    public class ScaledThousandsNumberFormatter : INumberFormatter
    {
        public string Format(double number)
        {
            var formatInfo = new NumberFormatInfo { NumberGroupSeparator = " ", NumberDecimalSeparator = "." };

            if (number >= 1e6)
            {
                return string.Format(formatInfo, "{0:#,#,,.#}M", number);
            }

            // Values from 100000 up to 1e6 are divided by 1000 and get a k: 123456 gives "123.5k".
            // Values below 100000 are printed in full, for example 99999 gives "99 999".
            if (number >= 100000d)
            {
                return string.Format(formatInfo, "{0:#,#,.#}k", number);
            }

            return string.Format(formatInfo, "{0:#,#0}", number);
        }
    }

    public class PluralFormsUtil
    {
        public static string GetPlural(int amount, string pluralLocalization)
        {
            // Index 0 stays in force for any language code not listed below.
            var index = 0;

            switch (LocalizationManager.CurrentLanguageCode)
            {
                case "ru":
                    // Russian rule: endings in 1 other than 11 give 0 (21 gives 0), endings 2 to 4
                    // outside 12 to 14 give 1 (22 gives 1, 12 gives 2), and everything else gives
                    // 2 (5 gives 2). C# % keeps the sign, so negative amounts such as −1 fall into
                    // index 2.
                    index = amount % 10 == 1 && amount % 100 != 11
                        ? 0
                        : amount % 10 >= 2 && amount % 10 <= 4 && (amount % 100 < 10 || amount % 100 >= 20) ? 1 : 2;
                    break;

                case "es":
                case "en":
                case "de":
                case "pt":
                    // Only exactly 1 gives the singular, so 0 and 2 both give index 1.
                    index = amount != 1 ? 1 : 0;
                    break;

                case "fr":
                    // French treats 0 and 1 as singular; only amounts above 1 give index 1.
                    index = amount > 1 ? 1 : 0;
                    break;
            }

            // The localization string must be JSON with a pluralArray field that has at least
            // index + 1 entries.
            return JsonConvert.DeserializeObject<PluralEntry>(pluralLocalization).pluralArray[index];
        }
    }

    public class PluralEntry
    {
        public string[] pluralArray;
    }
}
