// Stand-in for the missing host framework (Keysight.Ccl): engineering notation for string.Format.
using System;
using System.Globalization;

namespace Keysight.Ccl.Api.UI
{
    /// <summary>Formats numbers in engineering notation with an SI prefix: 1500 gives "1.5 k".</summary>
    public class EngineeringFormatter : IFormatProvider, ICustomFormatter
    {
        public static readonly EngineeringFormatter Default = new EngineeringFormatter();

        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg is double || arg is float || arg is int || arg is long)
            {
                double value = Convert.ToDouble(arg, CultureInfo.InvariantCulture);
                if (value == 0 || double.IsNaN(value) || double.IsInfinity(value))
                    return value.ToString(CultureInfo.InvariantCulture);
                int exponent = (int)Math.Floor(Math.Log10(Math.Abs(value)) / 3) * 3;
                exponent = Math.Max(-24, Math.Min(24, exponent));
                string prefix = UnitInfo.PrefixOf(exponent);
                string number = (value / Math.Pow(10, exponent)).ToString("G6", CultureInfo.InvariantCulture);
                return prefix.Length == 0 ? number : number + " " + prefix;
            }
            IFormattable formattable = arg as IFormattable;
            return formattable != null ? formattable.ToString(format, CultureInfo.InvariantCulture) : Convert.ToString(arg, CultureInfo.InvariantCulture);
        }
    }
}
