// Stand-in for the missing host framework (Keysight.Ccl): text for numeric values and back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Keysight.Ccl.Api.UI.UIAdapters
{
    /// <summary>
    /// Formats a double element's value and parses entered text. Formats: E, F and G as in .NET
    /// with the digit count, I as engineering notation with N significant digits and an SI prefix.
    /// Entered text is a number followed by an optional SI prefix.
    /// </summary>
    public class NumericUIAdapter
    {
        private static readonly Regex NumberAndSuffix = new Regex(@"^\s*([+-]?(?:\d+[.,]?\d*|[.,]\d+)(?:[eE][+-]?\d+)?)\s*(.*?)\s*$");

        public NumericUIAdapter(DoubleDataElement element, string format, CultureInfo culture)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            if (string.IsNullOrEmpty(format) || "EFGI".IndexOf(format[0]) < 0)
                throw new ArgumentException(string.Format("'{0}' is not a numeric format.", format));
            Element = element;
            Culture = culture ?? CultureInfo.InvariantCulture;
            FormatLetter = format[0];
            Digits = format.Length > 1 ? int.Parse(format.Substring(1), CultureInfo.InvariantCulture) : -1;
        }

        public DoubleDataElement Element { get; private set; }

        public CultureInfo Culture { get; private set; }

        public char FormatLetter { get; private set; }

        /// <summary>The digit count of the format, or -1 when it has none.</summary>
        public int Digits { get; private set; }

        public virtual string Format(double value)
        {
            return FormatNumber(value, null, true);
        }

        /// <summary>Reads text into a value of the element's internal unit; throws FormatException on text it cannot read.</summary>
        public virtual double Parse(string text)
        {
            string suffix;
            double number = ParseNumber(text, out suffix);
            if (suffix.Length == 0)
                return number;
            if (Array.IndexOf(UnitInfo.Prefixes, suffix) < 0)
                throw new FormatException(string.Format("'{0}' is not an SI prefix.", suffix));
            return number * UnitInfo.PrefixMultiplier(suffix);
        }

        /// <summary>Splits text into its leading number and the rest.</summary>
        protected double ParseNumber(string text, out string suffix)
        {
            Match match = NumberAndSuffix.Match(text ?? string.Empty);
            if (!match.Success)
                throw new FormatException(string.Format("'{0}' is not a number.", text));
            string number = match.Groups[1].Value.Replace(Culture.NumberFormat.NumberDecimalSeparator, ".").Replace(',', '.');
            suffix = match.Groups[2].Value;
            return double.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes a number in the adapter's format. For I, the prefix and the unit text follow after
        /// one space; unitName null means no unit.
        /// </summary>
        protected string FormatNumber(double value, string unitName, bool prefixAllowed)
        {
            NumberFormatInfo nfi = Culture.NumberFormat;
            if (double.IsNaN(value))
                return nfi.NaNSymbol;
            switch (FormatLetter)
            {
                case 'E':
                case 'F':
                case 'G':
                    return value.ToString(FormatLetter + (Digits < 0 ? string.Empty : Digits.ToString(CultureInfo.InvariantCulture)), Culture);
            }

            if (double.IsInfinity(value))
                return value > 0 ? nfi.PositiveInfinitySymbol : nfi.NegativeInfinitySymbol;
            int significant = Digits < 1 ? 6 : Digits;
            int exponent = 0;
            if (prefixAllowed && value != 0)
            {
                exponent = (int)Math.Floor(Math.Log10(Math.Abs(value)) / 3) * 3;
                exponent = Math.Max(-24, Math.Min(24, exponent));
                double rounded = SignificantRound(value / Math.Pow(10, exponent), significant);
                if (Math.Abs(rounded) >= 1000 && exponent < 24)
                    exponent += 3;
            }
            double mantissa = SignificantRound(value / Math.Pow(10, exponent), significant);
            int magnitude = mantissa == 0 ? 0 : (int)Math.Floor(Math.Log10(Math.Abs(mantissa)));
            string text = mantissa.ToString("F" + Math.Max(0, significant - 1 - magnitude).ToString(CultureInfo.InvariantCulture), Culture);
            string unitText = UnitInfo.PrefixOf(exponent) + (unitName ?? string.Empty);
            return unitText.Length == 0 ? text : text + " " + unitText;
        }

        private static double SignificantRound(double value, int significant)
        {
            if (value == 0)
                return 0;
            int magnitude = (int)Math.Floor(Math.Log10(Math.Abs(value)));
            int decimals = significant - 1 - magnitude;
            return decimals >= 0 && decimals <= 15 ? Math.Round(value, decimals, MidpointRounding.AwayFromZero) : value;
        }
    }

    /// <summary>
    /// A numeric adapter for a quantity. The unit comes live from a unit element. E, F and G give
    /// the number in that unit; I gives engineering notation in the unit's base with a prefix.
    /// Entered text may end in a unit text, with a prefix where the unit takes one.
    /// </summary>
    public class QuantityUIAdapter : NumericUIAdapter
    {
        public QuantityUIAdapter(QuantityDataElement element, EnumDataElement unitElement, IDictionary<Enum, string> formatPerUnit, CultureInfo culture)
            : base(element, FirstFormat(formatPerUnit), culture)
        {
            if (unitElement == null)
                throw new ArgumentNullException("unitElement");
            UnitElement = unitElement;
        }

        public new QuantityDataElement Element
        {
            get { return (QuantityDataElement)base.Element; }
        }

        public EnumDataElement UnitElement { get; private set; }

        public Enum Unit
        {
            get { return (Enum)UnitElement.UnlockedValue; }
        }

        public override string Format(double value)
        {
            Enum unit = Unit;
            if (double.IsNaN(value))
                return FormatNumber(value, null, false);
            double converted = Element.ConvertTo(value, unit);
            if (FormatLetter != 'I')
                return FormatNumber(converted, null, false);

            double scale = UnitInfo.Scale(unit);
            string unitName = UnitInfo.GuiName(scale == 1 ? unit : (Enum)Enum.GetValues(unit.GetType()).GetValue(0));
            return FormatNumber(converted * scale, unitName, UnitInfo.PrefixAllowed(unit));
        }

        public override double Parse(string text)
        {
            string suffix;
            double number = ParseNumber(text, out suffix);
            Enum unit = Unit;
            double factor = 1;
            if (suffix.Length > 0 && !FindUnit(suffix, StringComparison.Ordinal, ref unit, ref factor)
                && !FindUnit(suffix, StringComparison.OrdinalIgnoreCase, ref unit, ref factor))
            {
                if (!UnitInfo.PrefixAllowed(unit) || Array.IndexOf(UnitInfo.Prefixes, suffix) < 0)
                    throw new FormatException(string.Format("'{0}' is not a unit of this setting.", suffix));
                factor = UnitInfo.PrefixMultiplier(suffix);
            }
            return Element.ConvertFrom(number * factor, unit);
        }

        private bool FindUnit(string suffix, StringComparison comparison, ref Enum unit, ref double factor)
        {
            foreach (Enum candidate in Enum.GetValues(unit.GetType()))
            {
                string name = UnitInfo.GuiName(candidate);
                if (name.Length == 0)
                    continue;
                if (string.Equals(suffix, name, comparison))
                {
                    unit = candidate;
                    factor = 1;
                    return true;
                }
                if (UnitInfo.PrefixAllowed(candidate) && suffix.Length > name.Length && suffix.EndsWith(name, comparison))
                {
                    string prefix = suffix.Substring(0, suffix.Length - name.Length);
                    if (Array.IndexOf(UnitInfo.Prefixes, prefix) >= 0)
                    {
                        unit = candidate;
                        factor = UnitInfo.PrefixMultiplier(prefix);
                        return true;
                    }
                }
            }
            return false;
        }

        private static string FirstFormat(IDictionary<Enum, string> formatPerUnit)
        {
            foreach (string format in formatPerUnit.Values)
                return format;
            throw new ArgumentException("There must be a format for each unit.");
        }
    }
}
