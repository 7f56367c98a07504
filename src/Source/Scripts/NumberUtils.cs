namespace Idle
{
    using System;

    public static class NumberUtils
    {
        private const long kValue = 1000L;
        private const long mValue = kValue * kValue;
        private const long gValue = kValue * kValue * kValue;
        private const long tValue = kValue * kValue * kValue * kValue;

        public static string ConvertMultiplicatorsToProcents(float multiplier)
        {
            return string.Format("+{0}%", string.Format("{0:0}", (multiplier - 1) * 100));
        }

        public static string ConvertToSuffixNotationOld(double number, bool zeroDecimal = false)
        {
            var numb = number;
            var convertedValue = numb / tValue;
            if (convertedValue > 1)
            {
                return string.Format("{0:0.0}T", convertedValue);
            }

            convertedValue = numb / gValue;
            if (convertedValue > 1)
            {
                return string.Format("{0:0.0}G", convertedValue);
            }

            convertedValue = numb / mValue;
            if (convertedValue > 1)
            {
                return string.Format("{0:0.0}M", convertedValue);
            }

            convertedValue = numb / kValue;
            if (convertedValue > 1)
            {
                return string.Format("{0:0.0}k", convertedValue);
            }

            if (numb < 1)
            {
                return string.Format("{0:0.#}", numb);
            }

            if (zeroDecimal)
            {
                return string.Format("{0:0.0}", numb);
            }

            return string.Format("{0:0}", numb);
        }
        
        public static string ConvertToSuffixNotation(double number, bool zeroDecimal = false, int decimals = 1)
        {
            var numb = number;
            var convertedValue = Math.Round(numb / tValue, decimals);
            if (convertedValue >= 1)
            {
                return string.Format("{0}T", convertedValue);
            }

            convertedValue = Math.Round(numb / gValue, decimals);
            if (convertedValue >= 1)
            {
                return string.Format("{0}G", convertedValue);
            }

            convertedValue = Math.Round(numb / mValue, decimals);
            if (convertedValue >= 1)
            {
                return string.Format("{0}M", convertedValue);
            }

            convertedValue =Math.Round(numb / kValue, decimals);
            if (convertedValue >= 1)
            {
                return string.Format("{0}k", convertedValue);
            }

            if (numb < 1)
            {
                return string.Format("{0:0.#}", numb);
            }

            return zeroDecimal ? $"{numb:0.0}" : $"{numb:0}";
        }

        public static string ConvertToSuffixNotation(this long number)
        {
            return ConvertToSuffixNotation((double)number);
        }
    }
}
