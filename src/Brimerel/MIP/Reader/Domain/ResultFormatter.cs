/*
 * Turns doubles into display strings from a digit count and an Absolute or Relative mode. Format
 * handles infinities, NaN, zero, values beyond decimal range and very large or small magnitudes
 * itself. It rounds the rest through ValueFormat, reads the decimal's scale as a digit count and
 * hands off to GetFormattedValue, which picks a format specifier and lets AppendMissingDigits pad
 * the trailing zeros that "G" drops. FormatTime reuses that path for times, and CountDecimalDigits
 * counts decimals in typed text.
 */
namespace Brimerel.MIP.Reader.Domain
{
    using System;
    using System.Globalization;
    using System.Text;

    using Brimerel.MIP.Platform.Domain;

    public static class ResultFormatter
    {
        /// <summary>
        /// Used only by DigitsBeforeDecimal, so digit counting always sees '.' and no group
        /// separators; Format shadows it with a local.
        /// </summary>
        private static CultureInfo cult = CultureInfo.InvariantCulture;
        private const char COMMA = ',';
        private const char DASH = '-';
        private const char PERIOD = '.';

        public static string Format(double val, int numberFormat, CalculatedDataNumberFormatType numberFormatType)
        {
            // The cloned culture is writable, so the group separator can be changed below without
            // altering the thread's culture.
            var cult = (CultureInfo)CultureInfo.CurrentCulture.Clone();
            var nfi = cult.NumberFormat;
            
            if (double.IsNegativeInfinity(val))
            {
                return Platform.Domain.Resources.Platform_Domain.InfinityNegative;
            }

            if (double.IsPositiveInfinity(val))
            {
                return Platform.Domain.Resources.Platform_Domain.InfinityPositive;
            }

            // Only NaN reaches here, formatted with the current culture.
            if (double.IsNaN(val) || double.IsInfinity(val))
            {
                return val.ToString(cult);
            }

            if (val.Equals(0.0))
            {
                return "0";
            }
           
            decimal value;

            try
            {
                value = (decimal)val;
            }
            catch (Exception)
            {
                // The cast throws OverflowException beyond about 7.9E+28 in magnitude; such values
                // get default formatting.
                return val.ToString(nfi);
            }

            // Applies to all later output of this call, e.g. "N1" of 12345.6 gives "12 345.6".
            nfi.NumberGroupSeparator = " ";

            // Number is too big or too small --> exponential format (eg: 1.234E-004)
            if (Math.Abs(val) < 1E-4 || Math.Abs(val) >= 1E7)
            {
                int exponentialSpecifier;

                if (numberFormatType == CalculatedDataNumberFormatType.Absolute)
                {
                    // In Absolute mode numberFormat counts significant digits, one before the
                    // point: 12345678 with 3 gives "E2" and "1.23E+007". Relative mode uses
                    // numberFormat decimals.
                    exponentialSpecifier = numberFormat - 1;
                }
                else
                {
                    exponentialSpecifier = numberFormat;
                }
                return val.ToString("E" + exponentialSpecifier, nfi);
            }

            //Round value
            value = ValueFormat.GetRoundedValue(value, numberFormat, numberFormatType);
            
            // if value == 0 it is cause by decimal notability
            if (value == new decimal(0))
            {
                //so take regular double value
                value = (decimal)val;
            }
            // With little-endian byte order, byte 2 of the flags word is the scale, trailing zeros
            // included: 12.340m gives 3.
            var valDecCount = BitConverter.GetBytes(decimal.GetBits(value)[3])[2];

            return GetFormattedValue(value, numberFormat, numberFormatType, valDecCount, nfi);
        }

        /// <summary>
        /// Formats the time from 1/100 sec to sec by deviding the input value by 100.
        /// Calls GetFormattedValue with relative.
        /// </summary>
        /// <param name="centiseconds"></param>
        /// <returns></returns>
        public static string FormatTime(double centiseconds)
        {
            //shorten fval 
            if (!double.IsNaN(centiseconds))
            {
                // 1234 gives 12.34 with scale 2, printed as "12.34"; 50 gives "0.50". Infinity
                // makes this cast throw OverflowException.
                var value = (decimal)(centiseconds / 100d);
                var decCount = BitConverter.GetBytes(decimal.GetBits(value)[3])[2];
                var cult = (CultureInfo)CultureInfo.CurrentCulture.Clone();
                // Keeps the culture's own group separator, unlike Format.
                var nfi = cult.NumberFormat;

                return GetFormattedValue(value, 2, CalculatedDataNumberFormatType.Relative, decCount, nfi);
            }

            // will return NaN
            return centiseconds.ToString();
        }

        public static int CountDecimalDigits(string value, int numberFormat = 0)
        {
            CultureInfo currentCulture = CultureInfo.CurrentCulture;
            var charsGrouped = "0123456789.,-";
            var charArray = charsGrouped.ToCharArray();
            var decimalCount = 0;
            // Both the culture's decimal separator and every comma become '.', so "1.234,5" turns
            // into "1.234.5" and throws below.
            var cleantext = value.Replace(currentCulture.NumberFormat.NumberDecimalSeparator, ".");
            cleantext = cleantext.Replace(COMMA, PERIOD);
            var scientific = false;

            //check for exponential input
            if (cleantext.Contains("e") || cleantext.Contains("E"))
            {
                double number;

                // If parsing fails, scientific stays false and the 'e' returns -1 as an unknown
                // character.
                if (double.TryParse(value, out number))
                {
                    // check for BigbigDouble
                    if (double.IsNaN(number) || double.IsInfinity(number))
                    {
                        return -1;
                    }
                    scientific = true;

                }
            }

            foreach (var character in cleantext)
            {
                // no scientific notation && contains characters that are not in charsGrouped
                if (!scientific && Array.IndexOf(charArray, character) < 0)
                {
                    // Without an exponent, any character besides digits, '.', ',' or '-', such as
                    // a space or '+', gives -1.
                    return -1;
                }

                if (character == PERIOD || character == COMMA)
                {
                    decimalCount++;
                }
            }

            if (decimalCount > 1)
            {
                throw new Exception();
            }

            if (decimalCount == 0)
            {
                return 0;
            }

			if (scientific)
			{

				// The substring spans from just after the point up to the 'E'. For "1.23E5" that
				// is "23", so the length is 2.
				var ex = cleantext.IndexOf("E", StringComparison.InvariantCultureIgnoreCase);
				var point = cleantext.IndexOf(".") + 1;
				// numberFormat is added, so "1.23E5" with 3 gives 5; an exponent without a point
				// already returned 0.
				return cleantext.Substring(point, ex - point).Length + numberFormat;

			}
		
            // "12.345" gives 6 - 2 - 1 = 3; "-0.50" gives 2, trailing zeros counting.
            return cleantext.Length - cleantext.IndexOf(PERIOD) - 1;
        }

        /// <summary>
        /// Return given formatted value by input format specifier and decimal count.
        /// </summary>
        /// <param name="val"></param>
        /// <param name="numberFormat"></param>
        /// <param name="numberFormatType"></param>
        /// <param name="decCount"></param>
        /// <param name="nfi"></param>
        /// <returns></returns>
        private static string GetFormattedValue(decimal val, int numberFormat, CalculatedDataNumberFormatType numberFormatType, int decCount, NumberFormatInfo nfi)
        {
            // Return in 'relative' mode
            if (numberFormatType == CalculatedDataNumberFormatType.Relative && Math.Abs(val) < decimal.One)
            {
                // Fixed decimals without grouping: 0.1234 with 3 gives "0.123".
                return val.ToString("F" + numberFormat, nfi);
            }
            
            if (numberFormatType == CalculatedDataNumberFormatType.Relative)
            {
                return val.ToString("N" + numberFormat, nfi);
            }

            //digits before decimal
            var digitsBef = DigitsBeforeDecimal(val);
            
            // StringBuilder for appending zeros which are cutted off by 'N' specifier
            var sb = new StringBuilder();

            if (Math.Abs(val) >= 1000) // Don't use scientific notation if number is less 1000
            {
                // Keeps all its own decimals with grouping: 1234.5 with scale 1 gives "1 234.5"
                // from Format.
                sb.Append(val.ToString("N" + decCount, nfi));
            }
            else if (numberFormat >= digitsBef)
            {
                // "G" keeps numberFormat significant digits but drops trailing zeros, e.g. 12.5
                // with 4 gives "12.5", padded later; 123.4 with 2 falls to plain "G".
                sb.Append(val.ToString("G" + numberFormat, nfi));
            }
            else
            {
                // No formatting!
                return val.ToString("G", nfi);
            }
            
            if (decCount == 0) // no number after decimal point
            {
                if (numberFormatType == CalculatedDataNumberFormatType.Relative)
                {
                    return val.ToString("N" + numberFormat, nfi);
                }

                // display number format for data in 'Data' or 'Well Scan' workspace (loss of information)
                if (numberFormat > digitsBef)
                {
                    // An integer gets the remaining digits as decimals: 12 with numberFormat 4
                    // gives "12.00".
                    return val.ToString("N" + (numberFormat - digitsBef), nfi);
                }
                return sb.ToString();
            }

            // number after decimal point
            return AppendMissingDigits(val, numberFormat, numberFormatType, digitsBef, decCount, sb);
        }

        private static string AppendMissingDigits(decimal val, int numberFormat, CalculatedDataNumberFormatType numberFormatType, short digitsBef, int decCount, StringBuilder sb)
        {
            if (digitsBef == 1)
            {
                if (Math.Abs(val) < decimal.One)
                {
                    // Below 1 the leading 0 counts as the one integer digit; scaling 0.05 with
                    // scale 2 by 100 gives 5, one significant digit, so numberFormat 3 adds two
                    // zeros: "0.0500".
                    var d = Math.Abs(Convert.ToDouble(val));
                    var pow = Math.Pow(10, decCount);

                    var value = d * pow;
                    var missing = value.ToString().Length;

                    for (var i = missing; i < numberFormat; i++)
                    {
                        sb.Append("0");
                    }
                }
                else
                {
                    if (numberFormatType == CalculatedDataNumberFormatType.Absolute &&
                        decCount + digitsBef == numberFormat)
                    {
                        return sb.ToString();
                    }

                    // round first and then calculate number of missing zeros
                    var missing = numberFormat - digitsBef;

                    if (decCount < missing)
                    {
                        for (var i = decCount; i < missing; i++)
                        {
                            sb.Append("0");
                        }
                    }
                }
            }
            else
            {
                // 12.5 with scale 1 and numberFormat 4 has 3 digits and gets one zero, "12.50";
                // 1234.5 with 7 becomes "1 234.500".
                var allDigits = digitsBef + decCount;
                if (allDigits < numberFormat)
                {
                    for (var i = allDigits; i < numberFormat; i++)
                    {
                        sb.Append("0");
                    }
                }
            }

            return sb.ToString();
        }

        private static short DigitsBeforeDecimal(decimal d)
        {
            // Invariant decimal text has no exponent or grouping; -123.45 gives 3, the minus
            // skipped.
            var input = Convert.ToString(d, cult);

            short digitCount = 0;
            for (short i = 0; i < input.Length; i++)
            {
                if (IsDecimalSeparator(input[i]))
                {
                    break;
                }

                if (input[i] != DASH)
                {
                    digitCount++;
                }
            }

            return digitCount;
        }

        private static bool IsDecimalSeparator(char chr)
        {
            if ((chr == COMMA) || (chr == PERIOD))
            {
                return true;
            }

            return false;
        }
    }
}
