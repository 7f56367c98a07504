/*
 * Formats numbers for display. Multipliers become percentage strings, and large values are
 * shortened with k, M, G or T suffixes for powers of 1000. Two suffix variants exist: the older
 * one tests the raw quotient and always prints one decimal. The newer one rounds the quotient
 * first and prints only the digits that remain.
 */
namespace Idle
{
    using System;

    public static class NumberUtils
    {
        /// <summary>
        /// Powers of 1000 up to 10^12, computed in long so tValue stays exact.
        /// </summary>
        private const long kValue = 1000L;
        private const long mValue = kValue * kValue;
        private const long gValue = kValue * kValue * kValue;
        private const long tValue = kValue * kValue * kValue * kValue;

        /// <summary>
        /// Rounds to whole percent: 1.25 gives "+25%", 2 gives "+100%".
        /// </summary>
        public static string ConvertMultiplicatorsToProcents(float multiplier)
        {
            return string.Format("+{0}%", string.Format("{0:0}", (multiplier - 1) * 100));
        }

        /// <summary>
        /// Strict &gt; 1 means exactly 1000 prints "1000", while 1500 prints "1.5k". A value just
        /// under a boundary rounds in the format string: 999999 gives "999.999" before formatting,
        /// which prints "1000.0k".
        /// </summary>
        public static string ConvertToSuffixNotationOld(double number, bool zeroDecimal = false)
        {
            var convertedValue = number / tValue;
            if (convertedValue > 1)
            {
                return string.Format("{0:0.0}T", convertedValue);
            }

            convertedValue = number / gValue;
            if (convertedValue > 1)
            {
                return string.Format("{0:0.0}G", convertedValue);
            }

            convertedValue = number / mValue;
            if (convertedValue > 1)
            {
                return string.Format("{0:0.0}M", convertedValue);
            }

            convertedValue = number / kValue;
            if (convertedValue > 1)
            {
                return string.Format("{0:0.0}k", convertedValue);
            }

            // Negative numbers also land here, because every quotient is below 1; 0.5 prints "0.5"
            // and 0 prints "0".
            if (number < 1)
            {
                return string.Format("{0:0.#}", number);
            }

            if (zeroDecimal)
            {
                return string.Format("{0:0.0}", number);
            }

            return string.Format("{0:0}", number);
        }
        
        /// <summary>
        /// Rounding happens before the &gt;= 1 test, so 999960 gives 0.99996, which rounds to 1,
        /// giving "1M" rather than "1000k". 1000 prints "1k" and 1500 prints "1.5k". Math.Round
        /// uses banker's rounding at midpoints.
        /// </summary>
        public static string ConvertToSuffixNotation(double number, bool zeroDecimal = false, int decimals = 1)
        {
            var convertedValue = Math.Round(number / tValue, decimals);
            if (convertedValue >= 1)
            {
                return string.Format("{0}T", convertedValue);
            }

            convertedValue = Math.Round(number / gValue, decimals);
            if (convertedValue >= 1)
            {
                return string.Format("{0}G", convertedValue);
            }

            convertedValue = Math.Round(number / mValue, decimals);
            if (convertedValue >= 1)
            {
                return string.Format("{0}M", convertedValue);
            }

            convertedValue =Math.Round(number / kValue, decimals);
            if (convertedValue >= 1)
            {
                return string.Format("{0}k", convertedValue);
            }

            if (number < 1)
            {
                return string.Format("{0:0.#}", number);
            }

            // zeroDecimal only affects values from 1 to under 1000: 500 gives "500.0" or "500".
            return zeroDecimal ? $"{number:0.0}" : $"{number:0}";
        }

        /// <summary>
        /// Extension for long values that uses one decimal and no forced decimal.
        /// </summary>
        public static string ConvertToSuffixNotation(this long number)
        {
            return ConvertToSuffixNotation((double)number);
        }
    }
}
