// Stand-in for the missing host framework (Keysight.Ccl): SCPI parameters, which read arguments into data elements.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Keysight.Ccl.Api.UI.Scpi
{
    /// <summary>
    /// Reads one argument into its data element and writes a query answer. ParseToken only
    /// converts; Parse stages the converted value in the message's transaction.
    /// </summary>
    public abstract class ScpiParameter
    {
        private readonly DataElement _DataElement;

        protected ScpiParameter(DataElement dataElement)
        {
            _DataElement = dataElement;
        }

        public DataElement DataElement
        {
            get { return _DataElement; }
        }

        /// <summary>An optional argument may be left out; its element then takes its default.</summary>
        public bool IsOptional { get; set; }

        public virtual bool IsValidFirstChar(char firstCharacter)
        {
            return !char.IsWhiteSpace(firstCharacter) && firstCharacter != ',' && firstCharacter != ';';
        }

        public virtual void Parse(ScpiReader reader, ScpiTransaction transaction)
        {
            transaction.Add(DataElement, ParseToken(reader.ReadToken()));
        }

        /// <summary>Stages the default of an optional argument that was left out.</summary>
        public virtual void ParseDefault(ScpiTransaction transaction)
        {
            transaction.Add(DataElement, DataElement.FactoryDefaultValue);
        }

        /// <summary>Converts one argument to a value of the element's type.</summary>
        public abstract object ParseToken(string token);

        /// <summary>The answer for a value of the element's type.</summary>
        public abstract string FormatResponse(object value);

        internal static string FormatNumber(double value)
        {
            if (double.IsNaN(value))
                return "9.91E+37";
            if (double.IsPositiveInfinity(value))
                return "9.9E+37";
            if (double.IsNegativeInfinity(value))
                return "-9.9E+37";
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        internal static InstrumentException DataTypeError(string token)
        {
            return new InstrumentException(ScpiStatusNumber.DataTypeError, null, string.Format("Data type error; '{0}'", token));
        }
    }

    /// <summary>
    /// A number, optionally with an SI prefix in SCPI form (K, M for milli, MA for mega, U, N, ...),
    /// or MINimum/MAXimum for the element's limits and DEFault for its default when that is on.
    /// </summary>
    public class DecimalNumericParameter<T> : ScpiParameter
    {
        private static readonly string[] ScpiPrefixes = { "EX", "PE", "T", "G", "MA", "K", "M", "U", "N", "P", "F", "A" };
        private static readonly double[] ScpiMultipliers = { 1e18, 1e15, 1e12, 1e9, 1e6, 1e3, 1e-3, 1e-6, 1e-9, 1e-12, 1e-15, 1e-18 };

        public DecimalNumericParameter(IScpiNumeric<T> dataElement)
            : base((DataElement)dataElement)
        {
        }

        public bool DefaultEnabled { get; set; }

        public override bool IsValidFirstChar(char firstCharacter)
        {
            return char.IsDigit(firstCharacter) || char.IsLetter(firstCharacter) || "+-.".IndexOf(firstCharacter) >= 0;
        }

        public bool PositiveInfinityEnabled { get; set; }

        public bool NegativeInfinityEnabled { get; set; }

        public override object ParseToken(string token)
        {
            return Convert.ChangeType(ParseDouble(token), typeof(T), CultureInfo.InvariantCulture);
        }

        public override string FormatResponse(object value)
        {
            return FormatNumber(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        /// <summary>Reads the keywords and the number; the rest of the token goes to ParseSuffix.</summary>
        protected double ParseDouble(string token)
        {
            string upper = token.Trim().ToUpperInvariant();
            DoubleDataElement limits = DataElement as DoubleDataElement;
            if (limits != null && (upper == "MIN" || upper == "MINIMUM"))
                return limits.MinValue;
            if (limits != null && (upper == "MAX" || upper == "MAXIMUM"))
                return limits.MaxValue;
            if (DefaultEnabled && (upper == "DEF" || upper == "DEFAULT"))
                return Convert.ToDouble(DataElement.FactoryDefaultValue, CultureInfo.InvariantCulture);
            if (PositiveInfinityEnabled && (upper == "INF" || upper == "+INF"))
                return double.PositiveInfinity;
            if (NegativeInfinityEnabled && (upper == "NINF" || upper == "-INF"))
                return double.NegativeInfinity;

            int end = 0;
            while (end < upper.Length && "+-0123456789.E".IndexOf(upper[end]) >= 0)
            {
                if (upper[end] == 'E' && (end + 1 >= upper.Length || "+-0123456789".IndexOf(upper[end + 1]) < 0))
                    break;
                end++;
            }
            double number;
            if (end == 0 || !double.TryParse(upper.Substring(0, end), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                throw DataTypeError(token);
            return ParseSuffix(number, upper.Substring(end).Trim());
        }

        /// <summary>Applies the suffix after the number; a plain number takes only an SI prefix.</summary>
        protected virtual double ParseSuffix(double number, string suffix)
        {
            if (suffix.Length == 0)
                return number;
            double multiplier = ScpiPrefixMultiplier(suffix);
            if (double.IsNaN(multiplier))
                throw new InstrumentException(ScpiStatusNumber.InvalidSuffix);
            return number * multiplier;
        }

        /// <summary>The value of a SCPI prefix, or NaN when the text is none.</summary>
        protected static double ScpiPrefixMultiplier(string prefix)
        {
            int index = Array.IndexOf(ScpiPrefixes, prefix);
            return index < 0 ? double.NaN : ScpiMultipliers[index];
        }
    }

    /// <summary>A double argument.</summary>
    public class ScpiNumericParameter : DecimalNumericParameter<double>
    {
        public ScpiNumericParameter(IScpiNumeric<double> dataElement)
            : base(dataElement)
        {
        }
    }

    /// <summary>
    /// A number with an optional unit: a unit mnemonic of the element's unit enum, in its short or
    /// long form, with a SCPI prefix where the unit takes one ("1.5 GHZ", "10 MS", "-10 DBM").
    /// Without a unit the number is in the unit of the unit element when there is one, else in the
    /// internal unit. The answer is in that same unit, without unit text.
    /// </summary>
    public class QuantityParameter : ScpiNumericParameter
    {
        private readonly EnumDataElement _UnitElement;

        public QuantityParameter(IScpiQuantity<double> dataElement)
            : this(dataElement, null, false)
        {
        }

        public QuantityParameter(IScpiQuantity<double> dataElement, IScpiEnum unitElement, bool unitRequired = false)
            : base(dataElement)
        {
            _UnitElement = (EnumDataElement)unitElement;
            UnitRequired = unitRequired;
        }

        public new QuantityDataElement DataElement
        {
            get { return (QuantityDataElement)base.DataElement; }
        }

        /// <summary>True when a number must carry its unit.</summary>
        public bool UnitRequired { get; private set; }

        /// <summary>The unit a number without unit text is read and answered in.</summary>
        public Enum CurrentUnit
        {
            get { return _UnitElement != null ? (Enum)_UnitElement.UnlockedValue : DataElement.InternalUnit; }
        }

        protected override double ParseSuffix(double number, string suffix)
        {
            Enum current = CurrentUnit;
            if (suffix.Length == 0)
            {
                if (UnitRequired)
                    throw new InstrumentException(ScpiStatusNumber.InvalidSuffix);
                return DataElement.ConvertFrom(number, current);
            }
            // A unit named in full ("MHZ") wins over a prefix on another unit ("M" + "HZ").
            foreach (Enum unit in Enum.GetValues(current.GetType()))
            {
                ScpiName name = UnitMnemonic(unit);
                if (name != null && name.Matches(suffix))
                    return DataElement.ConvertFrom(number, unit);
            }
            foreach (Enum unit in Enum.GetValues(current.GetType()))
            {
                ScpiName name = UnitMnemonic(unit);
                if (name == null || !UnitInfo.PrefixAllowed(unit))
                    continue;
                foreach (string form in new[] { name.ShortForm, name.LongForm })
                {
                    if (!suffix.EndsWith(form, StringComparison.Ordinal))
                        continue;
                    double multiplier = ScpiPrefixMultiplier(suffix.Substring(0, suffix.Length - form.Length));
                    if (!double.IsNaN(multiplier))
                        return DataElement.ConvertFrom(number * multiplier, unit);
                }
            }
            throw new InstrumentException(ScpiStatusNumber.InvalidSuffix);
        }

        public override string FormatResponse(object value)
        {
            double number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            if (double.IsNaN(number) || double.IsInfinity(number))
                return FormatNumber(number);
            return FormatNumber(DataElement.ConvertTo(number, CurrentUnit));
        }

        /// <summary>
        /// The unit's ScpiName, or its whole name in upper case when it has none (no short form is
        /// read from the case of an enum identifier); null for an empty name.
        /// </summary>
        private static ScpiName UnitMnemonic(Enum unit)
        {
            var attribute = UnitInfo.Attribute<ScpiNameAttribute>(unit);
            string text = attribute == null || attribute.LongForm == null ? unit.ToString().ToUpperInvariant() : attribute.LongForm;
            return text.Length == 0 ? null : new ScpiName(text);
        }
    }

    /// <summary>
    /// An enum argument given by the SCPI mnemonic of a value, short or long form in any case.
    /// The answer is the short form.
    /// </summary>
    public class EnumParameter : ScpiParameter
    {
        public EnumParameter(EnumDataElement dataElement)
            : base(dataElement)
        {
        }

        /// <summary>For subclasses that keep the value in another kind of element.</summary>
        protected EnumParameter(DataElement dataElement)
            : base(dataElement)
        {
        }

        public new EnumDataElement DataElement
        {
            get { return (EnumDataElement)base.DataElement; }
        }

        public override object ParseToken(string token)
        {
            foreach (Enum value in Enum.GetValues(DataElement.EnumType))
            {
                ScpiName name = MnemonicOf(value);
                if (name != null && name.Matches(token.Trim()))
                    return value;
            }
            throw new InstrumentException(ScpiStatusNumber.InvalidCharacterData, null, string.Format("Illegal parameter value; '{0}'", token));
        }

        public override string FormatResponse(object value)
        {
            ScpiName name = MnemonicOf((Enum)value);
            return name == null ? value.ToString().ToUpperInvariant() : name.ShortForm;
        }

        /// <summary>The mnemonic of an enum value from its ScpiName attribute; null for an empty name.</summary>
        public static ScpiName MnemonicOf(Enum value)
        {
            var attribute = UnitInfo.Attribute<ScpiNameAttribute>(value);
            string text = attribute == null ? value.ToString() : attribute.LongForm;
            return string.IsNullOrEmpty(text) ? null : new ScpiName(text);
        }
    }

    /// <summary>The unit of an amplitude, by the SCPI mnemonic of the unit.</summary>
    public class UnitParameter : EnumParameter
    {
        public UnitParameter(IScpiEnum dataElement)
            : base((EnumDataElement)dataElement)
        {
        }
    }

    /// <summary>ON, OFF or a number (non-zero is on); answered 1 or 0.</summary>
    public class BoolParameter : ScpiParameter
    {
        public BoolParameter(BooleanDataElement dataElement)
            : base(dataElement)
        {
        }

        public override object ParseToken(string token)
        {
            return ParseBoolean(token);
        }

        /// <summary>ON or a number that rounds to non-zero is true, OFF or 0 false.</summary>
        public static bool ParseBoolean(string token)
        {
            string upper = token.Trim().ToUpperInvariant();
            if (upper == "ON")
                return true;
            if (upper == "OFF")
                return false;
            double number;
            if (double.TryParse(upper, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return Math.Round(number) != 0;
            throw DataTypeError(token);
        }

        public override string FormatResponse(object value)
        {
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture) ? "1" : "0";
        }
    }

    /// <summary>Character data: an identifier, answered as it is held.</summary>
    public class CharParameter : ScpiParameter
    {
        public CharParameter(IdentifierDataElement dataElement)
            : base(dataElement)
        {
        }

        public override object ParseToken(string token)
        {
            string text = token.Trim();
            if (text.Length == 0 || !char.IsLetter(text[0]))
                throw DataTypeError(token);
            foreach (char c in text)
            {
                if (!char.IsLetterOrDigit(c) && c != '_')
                    throw DataTypeError(token);
            }
            return text;
        }

        public override string FormatResponse(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A quoted string ('..' or ".."); answered in double quotes.</summary>
    public class StringParameter : ScpiParameter
    {
        public StringParameter(IScpiString dataElement)
            : base((DataElement)dataElement)
        {
        }

        public override bool IsValidFirstChar(char firstCharacter)
        {
            return firstCharacter == '"' || firstCharacter == '\'';
        }

        public override object ParseToken(string token)
        {
            string text = token.Trim();
            if (text.Length < 2 || !IsValidFirstChar(text[0]) || text[text.Length - 1] != text[0])
                throw DataTypeError(token);
            string quote = text.Substring(0, 1);
            return text.Substring(1, text.Length - 2).Replace(quote + quote, quote);
        }

        public override string FormatResponse(object value)
        {
            return "\"" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("\"", "\"\"") + "\"";
        }
    }

    /// <summary>How a list is answered.</summary>
    public enum ListResponseFormat
    {
        Ascii,
        Binary,
    }

    /// <summary>
    /// A comma-separated list of arguments up to the end of the message unit, each read by the
    /// element parser; answered as a comma-separated list.
    /// </summary>
    public class ListParameter : ScpiParameter
    {
        private readonly ScpiParameter _ElementParser;

        public ListParameter(DataElement listElement, ScpiParameter elementParser)
            : base(listElement)
        {
            _ElementParser = elementParser;
            EnableAsciiListInput = true;
        }

        public bool EmptyListResponseEnabled { get; set; }

        public bool EnableAsciiListInput { get; set; }

        public bool EnableBlockInput { get; set; }

        public ListResponseFormat OutputFormat { get; set; }

        public override void Parse(ScpiReader reader, ScpiTransaction transaction)
        {
            if (!EnableAsciiListInput)
                throw new InstrumentException(ScpiStatusNumber.DataTypeError);
            Type elementType = ((ListValue)DataElement.FactoryDefaultValue).ElementType;
            var items = new List<object>();
            do
            {
                items.Add(_ElementParser.ParseToken(reader.ReadToken()));
            }
            while (reader.ReadSeparator());
            Array array = Array.CreateInstance(elementType, items.Count);
            for (int i = 0; i < items.Count; i++)
                array.SetValue(items[i], i);
            transaction.Add(DataElement, new ListValue(array));
        }

        public override object ParseToken(string token)
        {
            Type elementType = ((ListValue)DataElement.FactoryDefaultValue).ElementType;
            Array array = Array.CreateInstance(elementType, 1);
            array.SetValue(_ElementParser.ParseToken(token), 0);
            return new ListValue(array);
        }

        public override string FormatResponse(object value)
        {
            ListValue list = (ListValue)value;
            if (list.Length == 0 && !EmptyListResponseEnabled)
                throw new InstrumentException(ScpiStatusNumber.ExecutionError, null, "The list is empty");
            var sb = new StringBuilder();
            for (int i = 0; i < list.Length; i++)
            {
                if (i > 0)
                    sb.Append(',');
                sb.Append(_ElementParser.FormatResponse(list[i]));
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// One element parameter per numeric suffix value. The argument is read by the parameter the
    /// current suffix picks, and DataElement reads that element's value.
    /// </summary>
    public class ScpiParameterArray : ScpiParameter
    {
        private readonly NumericSuffixDataElement _NumericSuffix;
        private readonly ScpiParameter[] _Parameters;

        public ScpiParameterArray(NumericSuffixDataElement numericSuffix, ScpiParameter[] parameters)
            : base(new CurrentElementValue())
        {
            _NumericSuffix = numericSuffix;
            _Parameters = parameters;
            ((CurrentElementValue)DataElement).Owner = this;
        }

        public NumericSuffixDataElement NumericSuffix
        {
            get { return _NumericSuffix; }
        }

        /// <summary>The element parameter the current suffix picks.</summary>
        public ScpiParameter Current
        {
            get
            {
                int index = Convert.ToInt32(_NumericSuffix.UnlockedValue) - _NumericSuffix.MinValue;
                if (index < 0 || index >= _Parameters.Length)
                    throw new InstrumentException(ScpiStatusNumber.HeaderSuffixOutOfRange);
                return _Parameters[index];
            }
        }

        public override void Parse(ScpiReader reader, ScpiTransaction transaction)
        {
            Current.Parse(reader, transaction);
        }

        public override void ParseDefault(ScpiTransaction transaction)
        {
            Current.ParseDefault(transaction);
        }

        public override object ParseToken(string token)
        {
            return Current.ParseToken(token);
        }

        public override string FormatResponse(object value)
        {
            return Current.FormatResponse(value);
        }

        private sealed class CurrentElementValue : DataElement
        {
            internal ScpiParameterArray Owner;

            public CurrentElementValue()
                : base(null)
            {
            }

            protected override object ReadValue()
            {
                return Owner.Current.DataElement.UnlockedValue;
            }
        }
    }
}
