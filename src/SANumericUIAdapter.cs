using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;

using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;

using Keysight.SA.Hooks;

namespace Keysight.SA.Data
{
    public class SANumericUIAdapter : SASimpleUIAdapter
    {
        /// <summary>
        /// Cloned so the changed NaN symbol stays local to these adapters and does not touch the
        /// thread culture. The copy is taken once, so later changes to CurrentUICulture are not
        /// seen.
        /// </summary>
        private static CultureInfo _UIAdapterCulture;
        static SANumericUIAdapter()
        {
            _UIAdapterCulture = (CultureInfo)CultureInfo.CurrentUICulture.Clone();
            _UIAdapterCulture.NumberFormat.NaNSymbol = "---";
        }


        #region Helper functions for instantiation
        /// <summary>
        /// Seeds each new cache with the initial format I, so the first inner adapter is built with
        /// the same code that _Format starts with.
        /// </summary>
        private static ParameterCache AddParameters(ParameterCache parameterCache)
        {
            parameterCache.Add("Format", InitialFormat);
            return parameterCache;
        }
        #endregion

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Issue caused by the code analysis tool")]
        public SANumericUIAdapter(SADoubleDataElement initialDataElement)
            : this(initialDataElement, new ParameterCache()) { }

        #region CCL's parameter defaults
        private string _Format = InitialFormat;
        #endregion

        #region Local parameter defaults
        private string _SuffixText = string.Empty;
        #endregion

        /// <summary>
        /// Lets subclasses pass their own cache entries, which reach their
        /// OnCreateInnerNumericUIAdapter override during base construction.
        /// </summary>
        protected SANumericUIAdapter(SADoubleDataElement initialDataElement, ParameterCache parameterCache)
            : base(initialDataElement, AddParameters(parameterCache)) { }

        /// <summary>
        /// The default builds a plain numeric adapter and ignores the cache. Overrides can pull
        /// extra entries from it, such as a unit element.
        /// </summary>
        protected virtual object OnCreateInnerNumericUIAdapter(DoubleDataElement innerDataElement, string format,
            CultureInfo cultureInfo, ParameterCache parameterCache)
        {
            return HookCreateNumericUIAdapter(innerDataElement, format, cultureInfo);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Issue caused by the code analysis tool")]
        protected sealed override object OnCreateInnerUIAdapter(DataElement innerDataElement, ParameterCache parameterCache)
        {
            // A null or empty code is rejected before format[0] is read. Otherwise the first
            // character must be one of A, D, E, F, G or I.
            var format = (string)parameterCache.Extract(this, "Format");
            if (format == null || format == string.Empty || "ADEFGI".IndexOf(format[0]) == -1)
            {
                throw new ArgumentOutOfRangeException("Format must be one of A, D, E, F or G, or I.");
            }
            if (format.Length > 1)
            {
                int suffixValue;
                try
                {
                    suffixValue = int.Parse(format.Substring(1, format.Length - 1));
                }
                catch
                {
                    throw new ArgumentException("The formatting accuracy must be an interger.");
                }
                if (format[0] == 'I' || format[0] == 'A') // In these case, the format is an int (zero or positive).
                {
                    if (suffixValue < 1)
                        throw new ArgumentOutOfRangeException("Must have more than zero significant digits.");
                }
            }

            // The 'D' format character is interpreted to mean an integer format.
            if (format[0] == 'D') format = "F0";

            // The 'A' format is implemented by using 'I'. There are special cases that must be handled.
            // e.g. In PostProcessFormattedValue, if format[0] == 'A', skip appending unit text.
            // (A means Automatic unit)
            if (format[0] == 'A') format = format.Replace('A', 'I');

            // Only the inner adapter sees the rewritten code. _Format keeps what the caller set,
            // so the later checks for A and D still see the original letter.
            return OnCreateInnerNumericUIAdapter(
                (DoubleDataElement)innerDataElement, format, _UIAdapterCulture, parameterCache);
        }

        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        public new SADoubleDataElement DataElement
        {
            get { return (SADoubleDataElement)base.DataElement; }
        }

        public string Format
        {
            [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
            get { return _Format; }
            // The inner adapter is rebuilt before _Format is stored. An invalid code therefore
            // throws and leaves both the old code and the old adapter in place, and FormatChanged
            // fires only after a successful rebuild.
            set
            {
                if (_Format != value)
                {
                    var parameterCache = new ParameterCache();
                    parameterCache.Add("Format", value);
                    CreateInnerUIAdapter(parameterCache);
                    _Format = value;
                    OnFormatChanged(EventArgs.Empty);
                }
            }
        }
        public event EventHandler FormatChanged;
        protected virtual void OnFormatChanged(EventArgs e)
        {
            if (FormatChanged != null) { FormatChanged(this, e); }
        }

        /// <summary>
        /// Leaves the text unchanged when SuffixText is null or empty. Otherwise 5 with suffix dB
        /// becomes 5 dB, or 5dB under an A format.
        /// </summary>
        private string AppendSuffixText(string formattedValue)
        {
            var result = new System.Text.StringBuilder(formattedValue);
            if (SuffixText != null && SuffixText.Length > 0)
            {
                // Append the suffix, but only add a space if the format is not automatic.
                if (this.Format[0] != 'A') result.Append(' ');
                result.Append(SuffixText);
            }
            return result.ToString();
        }

        protected override string PostProcessFormattedValue(string formattedValue)
        {
            // With units suppressed, the last space-separated word is removed when there are at
            // least two words, e.g. 10 GHz becomes 10 followed by a space.
            if (_suppressUnitDisplay)
            {
                var splitValues = formattedValue.Split(new Char[] { ' ' },
                    StringSplitOptions.RemoveEmptyEntries);
                if (splitValues.Length > 1)
                    formattedValue = formattedValue.Replace(splitValues[splitValues.Length - 1], "");
            }

            // Format still holds the caller's D code here, while the inner adapter used F0. Text
            // that parses as a long is reformatted with that code, e.g. D3 turns 42 into 042. Both
            // branches return, so the period cleanup and TrimStart below do not run.
            if (this.Format[0] == 'D')
            {
                // If the user request that the value be formatted as an integer,
                // CCL will return an absurdly detailed double value.
                // We want to make SA unaware of this fact, so we will sanitize
                // formattedValue accordingly. Text that is no whole number, such as the NaN
                // dashes, is shown as it is.
                long numericValue;
                if (!long.TryParse(formattedValue, out numericValue))
                    return AppendSuffixText(formattedValue);
                var asString = string.Format("{0:" + this.Format + "}", numericValue);
                return AppendSuffixText(asString);
            }


            // Sanitize the output for SA's purposes.
            if (formattedValue[formattedValue.Length - 1] == '.'
                || formattedValue.IndexOf(". ") != -1
                || formattedValue.IndexOf(".E") != -1)
                formattedValue = formattedValue.Replace(".", String.Empty);

            formattedValue = AppendSuffixText(formattedValue);


            // Leading spaces are trimmed only after the suffix is added. Before that, any text
            // ending in a period or containing ". " or ".E", such as 12. or 1.E3, had every period
            // removed.
            return formattedValue.TrimStart();
        }

        /// <summary>
        /// Looks up the enum member's field by its name and returns the LongForm of its first
        /// GuiNameAttribute, or null when the member has none.
        /// </summary>
        public static string GetGuiName(System.Enum enumValue)
        {
            System.Reflection.FieldInfo fi = enumValue.GetType().GetField(enumValue.ToString());
            var attributes = (GuiNameAttribute[])fi.GetCustomAttributes(typeof(GuiNameAttribute), false);
            return attributes != null && attributes.Length > 0 ? attributes[0].LongForm : null;
        }

        protected new object InnerUIAdapter
        {
            get { return base.InnerUIAdapter; }
        }

        public string SuffixText
        {
            [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
                get { return _SuffixText; }
            set { _SuffixText = value; }
        }

        /// <summary>
        /// Steps through the hook with the current inner adapter, so stepping follows the adapter
        /// built from the current format and unit.
        /// </summary>
        public void Step(int count)
        {
            HookStep(DataElement, InnerUIAdapter, count);
        }

        public bool SuppressUnitDisplay
        {
            get
            {
                return this._suppressUnitDisplay;
            }
            // Raises SuppressUnitDisplayChanged only on an actual change. The flag is read at
            // format time, so it applies to the next FormattedValue read without rebuilding the
            // inner adapter.
            set
            {
                if (this._suppressUnitDisplay != value)
                {
                    this._suppressUnitDisplay = value;
                    if (null != this.SuppressUnitDisplayChanged)
                    {
                        this.SuppressUnitDisplayChanged.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }
        public EventHandler SuppressUnitDisplayChanged;
        private const string InitialFormat = "I";
        private bool _suppressUnitDisplay;

    }
}
