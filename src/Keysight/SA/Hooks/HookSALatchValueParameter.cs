/*
 * Reads a register value from a SCPI token into one unsigned 64-bit number and answers it in
 * hexadecimal. The token's prefix picks the radix, and parse failures become SCPI errors.
 */
using System;
using System.Globalization;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Hooks
{
    /// <summary>
    /// A register value: #H (hexadecimal), #Q (octal), #B (binary) or decimal input into one
    /// UInt64, answered in hexadecimal.
    /// </summary>
    public class HookSALatchValueParameter : ScpiParameter
    {
        public HookSALatchValueParameter(NondecimalDataElement dataElement)
            : base(dataElement)
        {
        }

        public override object ParseToken(string token)
        {
            string text = token.Trim().ToUpperInvariant();
            int radix = 10;
            // The token is upper-cased first, so "#hff" becomes "#HFF", giving radix 16, digits
            // "FF" and value 255.
            if (text.StartsWith("#H"))
            {
                radix = 16;
            }
            else if (text.StartsWith("#Q"))
            {
                radix = 8;
            }
            else if (text.StartsWith("#B"))
            {
                radix = 2;
            }
            string digits = radix == 10 ? text : text.Substring(2);
            try
            {
                // Decimal uses NumberStyles.None, so signs, spaces and separators are refused.
                ulong value = radix == 10 ? ulong.Parse(digits, NumberStyles.None, CultureInfo.InvariantCulture) : Convert.ToUInt64(digits, radix);
                return new NondecimalValue(value);
            }
            catch (OverflowException)
            {
                // A number above UInt64's maximum is out of range rather than malformed.
                throw new InstrumentException(ScpiStatusNumber.DataOutOfRange);
            }
            catch (Exception ex)
            {
                // Bad digits or an empty digit string after the prefix count as a data type error.
                if (ex is FormatException || ex is ArgumentException)
                {
                    throw new InstrumentException(ScpiStatusNumber.DataTypeError);
                }
                throw;
            }
        }

        public override string FormatResponse(object value)
        {
            // Only element 0 is answered: 255 gives "#HFF".
            ulong number = Convert.ToUInt64(((NondecimalValue)value)[0], CultureInfo.InvariantCulture);
            return "#H" + number.ToString("X", CultureInfo.InvariantCulture);
        }
    }
}
