using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// How the configured number format of calculated data counts digits: Absolute counts
    /// significant digits, Relative counts decimals.
    /// </summary>
    public enum CalculatedDataNumberFormatType
    {
        Absolute,
        Relative
    }

    public static class ValueFormat
    {
        /// <summary>
        /// Rounds the value to numberFormat significant digits (Absolute) or to numberFormat
        /// decimals (Relative), midpoints away from zero.
        /// </summary>
        public static decimal GetRoundedValue(decimal value, int numberFormat, CalculatedDataNumberFormatType numberFormatType)
        {
            int decimals = numberFormat;
            if (numberFormatType == CalculatedDataNumberFormatType.Absolute && value != decimal.Zero)
            {
                // The position of the first significant digit: 0 for 1 to 9.99, -2 for 0.01 to 0.099.
                var magnitude = (int)Math.Floor(Math.Log10((double)Math.Abs(value)));
                decimals = numberFormat - 1 - magnitude;
            }
            if (decimals >= 0)
            {
                return Math.Round(value, Math.Min(decimals, 28), MidpointRounding.AwayFromZero);
            }
            var factor = (decimal)Math.Pow(10, -decimals);
            return Math.Round(value / factor, MidpointRounding.AwayFromZero) * factor;
        }
    }
}
