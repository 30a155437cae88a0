/*
 * Provides the numeric base for these parameters: it wraps an SADoubleDataElement, sets up its
 * range limits, step provider and formatting, and exposes them through UI adapters and SCPI. Range
 * limits come from one of two sources held by the data element: the static copies made in the
 * constructor, or the data elements of the DynamicMin and DynamicMax parameters. Limit changes on
 * the data element are relayed as this object's MinValueChanged and MaxValueChanged. Text enters
 * through Parse, which reads SI prefix suffixes, and leaves through FormattingUIAdapter or
 * FormatValue, which builds a throwaway adapter for a one-off format string. Format strings have
 * the shape "{0:format}unit" and are checked for units by the virtual GetFormattingUnit and
 * SetFormattingUnit pair that quantity subclasses override.
 */
using System;

using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    /// <summary>
    /// 
    /// </summary>
    /// <remarks>In many cases this class does not really have CCL-like behavior.</remarks>
    public abstract class NumericParameter<TAdapter> : Parameter<TAdapter>, INumericParameter
        where TAdapter : SANumericUIAdapter
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="dataElement"></param>
        /// <param name="valueType"></param>
        /// <param name="initialFormat"></param>
        protected NumericParameter(SADoubleDataElement dataElement, Type valueType, string initialFormat)
            : base(dataElement)
        {

            FormatProvider = EngineeringFormatter.Default;

            // We are hiding the published max and min limits by default!!!
            _StaticMin = new SADoubleDataElement();
            // Copy the limits the data element has right now into standalone elements, so later
            // changes to the element's own min and max sources do not move these static bounds.
            _StaticMin.Value = _StaticMin.FactoryDefaultValue = dataElement.MinValue;
            _StaticMax = new SADoubleDataElement();
            _StaticMax.Value = _StaticMax.FactoryDefaultValue = dataElement.MaxValue;

            // From here on the data element reads its limits from the snapshots; the
            // ConstraintType setter and the DynamicMin and DynamicMax setters swap these
            // references again.
            dataElement.MinValueDataElement = _StaticMin;
            dataElement.MaxValueDataElement = _StaticMax;

            dataElement.ConstraintType = ConstraintType.Dynamic;

            // The default step of 1.0 is set straight on the data element, so StepProviderChanged
            // is not raised for it.
            dataElement.StepProvider = new LinearSequenceProvider(1.0);
           
            dataElement.MinValueChanged += _DataElement_MinValueChanged;
            dataElement.MaxValueChanged += _DataElement_MaxValueChanged;

            _ValueType = valueType;

            // The initial format is applied before subscribing, so it does not raise
            // FormattedValueChanged through FormatChangedEventHandler.
            FormattingUIAdapter.Format = initialFormat;
            FormattingUIAdapter.FormatChanged += FormatChangedEventHandler;
        }

        /// <summary>
        /// 
        /// </summary>
        public virtual ConstraintType ConstraintType
        {
            get
            {
                return _ConstraintType;
            }
            set
            {
                SADoubleDataElement min, max;
                // Static selects the snapshots taken in the constructor. Any other value uses the
                // DataElement of DynamicMin and DynamicMax, which must both be assigned first or
                // this throws NullReferenceException.
                if (value == ConstraintType.Static)
                {
                    min = _StaticMin;
                    max = _StaticMax;
                }
                else
                {
                    min = _DynamicMin.DataElement;
                    max = _DynamicMax.DataElement;
                }

                DataElement.MinValueDataElement = min;
                DataElement.MaxValueDataElement = max;

                _ConstraintType = value;
            }
        }

        /// <summary>
        /// Standalone limit elements filled once in the constructor; the data element points at
        /// them whenever ConstraintType is set to Static.
        /// </summary>
        private SADoubleDataElement _StaticMin;
        private SADoubleDataElement _StaticMax;
        private ConstraintType _ConstraintType;

        
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override ScpiParameter OnCreateScpiParameter()
        {
            // The SCPI parameter binds directly to the inner element, which must implement
            // IScpiNumeric<double>; OnCreateScpiQuery later casts the result back.
            return new ScpiNumericParameter((IScpiNumeric<double>)DataElement.InnerDataElement)
            {
                DefaultEnabled = true,
            };
        }

        /// <summary>
        /// Answers a SCPI query from its optional argument: Minimum gives MinValue, Maximum gives
        /// MaxValue, and Default or any other value gives the current Value.
        /// </summary>
        object ScpiQuery(QueryParameterValue queryParameterValue)
        {
            switch (queryParameterValue)
            {
                case QueryParameterValue.Minimum:
                    return MinValue;
                case QueryParameterValue.Maximum:
                    return MaxValue;
                default:
                    return Value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="scpiParameter"></param>
        /// <returns></returns>
        protected override ScpiQuery OnCreateScpiQuery(ScpiParameter scpiParameter)
        {
            // Expects the parameter built by OnCreateScpiParameter to be a ScpiNumericParameter;
            // it is also cast to DecimalNumericParameter<double> below to reach its data element.
            var numericScpiParameter = (ScpiNumericParameter)scpiParameter;

            // create an optional parameter to specify :MINimum :MAXimum or :DEFault to the query
            var queryEnumDataElement = new SAEnumDataElement(QueryParameterValue.Default);
            // Optional, so a bare query answers with the current value through the default branch
            // of ScpiQuery.
            var queryValueScpiParameter = new Keysight.Ccl.Api.UI.Scpi.EnumParameter(queryEnumDataElement.InnerDataElement)
            {
                IsOptional = true,
            };
            // Binds ScpiQuery to the numeric data element and to the enum element that carries the
            // optional argument.
            var action = new QueryUIAction(new ScpiQueryDelegate(ScpiQuery), ((DecimalNumericParameter<double>) numericScpiParameter).DataElement, queryValueScpiParameter.DataElement);
            return new ScpiQuery(new[] { queryValueScpiParameter }, action, new[] { numericScpiParameter });
        }

        private delegate object ScpiQueryDelegate(QueryParameterValue queryParameterValue);


        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override TAdapter OnCreateUIAdapter()
        {
            // The as-cast yields null unless TAdapter is exactly SANumericUIAdapter, and the
            // subscription below then throws NullReferenceException; subclasses needing another
            // adapter type override this method.
            var uiAdapter = new SANumericUIAdapter(this.DataElement) as TAdapter;

            // Every adapter created here, including the throwaway ones from FormatValue, reports
            // unit-display changes back to this parameter.
            uiAdapter.SuppressUnitDisplayChanged += OnUiAdapterSuppressUnitDisplayValueChanged;

            return uiAdapter;
        }




        /// <summary>
        /// 
        /// </summary>
        /// <remarks>We need to use a dynamic query when communicating with firmware because the
        /// acceptable range of values may depend on firmware.</remarks>
        public new SADoubleDataElement DataElement
        {
            get { return (SADoubleDataElement)base.DataElement; }
        }



        /// <summary>
        /// The data element's sender and arguments are dropped; listeners always get this parameter
        /// as sender and EventArgs.Empty.
        /// </summary>
        private void _DataElement_MinValueChanged(object sender, EventArgs e)
        {
            OnMinValueChanged(EventArgs.Empty);
        }

        private void _DataElement_MaxValueChanged(object sender, EventArgs e)
        {
            OnMaxValueChanged(EventArgs.Empty);
        }

        /// <summary>
        /// 
        /// </summary>
        public INumericParameter DynamicMax
        {
            get
            {
                return _DynamicMax;
            }
            set
            {
                // Reference comparison, so assigning the same parameter again does nothing. A null
                // value throws NullReferenceException when its DataElement is read.
                if (_DynamicMax != value)
                {
                    // Rewires the data element's maximum at once, even while ConstraintType is
                    // Static; setting ConstraintType afterwards swaps it again.
                    DataElement.MaxValueDataElement = value.DataElement;
                    _DynamicMax = value;
                }
            }
        }
        private INumericParameter _DynamicMax;

        /// <summary>
        /// 
        /// </summary>
        public INumericParameter DynamicMin
        {
            get
            {
                return _DynamicMin;
            }
            set
            {
                // Same rules as DynamicMax: reference comparison, a non-null value, and the data
                // element's minimum is rewired immediately regardless of ConstraintType.
                if (_DynamicMin != value)
                {
                    DataElement.MinValueDataElement = value.DataElement;
                    _DynamicMin = value;
                }
            }
        }
        private INumericParameter _DynamicMin;


        /// <summary>
        /// 
        /// </summary>
        /// <param name="formatString"></param>
        /// <returns></returns>
        public virtual string FormatValue(string formatString)
        {
            // A malformed format string throws ArgumentException here, before any adapter is
            // created.
            var fsi = ParseFormatString(formatString);
            SANumericUIAdapter uiAdapter = null;
            try
            {
                // A fresh adapter per call leaves FormattingUIAdapter's own format and unit
                // untouched; the settings below copy its unit display flag and suffix, so only
                // format and unit can differ.
                uiAdapter = OnCreateUIAdapter();
                uiAdapter.SuppressUnitDisplay = this.FormattingUIAdapter.SuppressUnitDisplay;
                uiAdapter.Format = fsi.Format;
                uiAdapter.SuffixText = this.FormattedValueSuffix;

                // The cast of FormattingUIAdapter assumes it is a quantity adapter whenever the
                // newly created one is.
                if (uiAdapter is SAQuantityUIAdapter)
                {
                    ((SAQuantityUIAdapter)uiAdapter).ExternalUnitDataElement = ((SAQuantityUIAdapter)this.FormattingUIAdapter).ExternalUnitDataElement;
                }

                // Virtual: the base version rejects any non-empty unit with
                // InvalidOperationException, while QuantityParameter maps the unit text to an enum
                // member.
                SetFormattingUnit(uiAdapter, fsi.Unit);

                return uiAdapter.FormattedValue;
            }
            finally
            {
                // Each temporary adapter is disconnected, including when SetFormattingUnit throws.
                if (uiAdapter != null)
                {
                    uiAdapter.Disconnect();
                }
            }
        }

        private struct FormatStringInfo
        {
            public FormatStringInfo(string format, string unit)
            {
                Format = format;
                Unit = unit;
            }
            public string Format;
            public string Unit;
        };

        /// <summary>
        /// Splits "{0:format}unit". For "{0:A5} dB" the first '}' at or after index 3 is at index
        /// 5, so format is Substring(3, 2) = "A5" and unit is the trimmed rest, "dB". The format
        /// part cannot contain '}', and a null string throws NullReferenceException from
        /// StartsWith.
        /// </summary>
        private static FormatStringInfo ParseFormatString(string formatString)
        {
            if (!formatString.StartsWith("{0:"))
                throw new ArgumentException("FormatString must start with \"{0:\".");

            var endOfFormatIndex = formatString.IndexOf('}', 3);
            if (endOfFormatIndex == -1)
                throw new ArgumentException("FormatString does not contain a close curly brace.");
            // "{0:}" reaches here with the brace at index 3, meaning an empty format.
            if (endOfFormatIndex == 3)
                throw new ArgumentException("FormatString must have a format after the \"{0:\" and before the \"}\".");
            var format = formatString.Substring(3, endOfFormatIndex - 3);

            // Anything after the brace is the unit; an empty remainder gives string.Empty, which
            // the base SetFormattingUnit accepts.
            var unit = formatString.Substring(endOfFormatIndex + 1).Trim();

            return new FormatStringInfo(format, unit);
        }

        /// <summary>
        /// Called to retrieve the unit from the uialdapter.  Override for
        /// quantities
        /// </summary>
        /// <param name="uiAdapter"></param>
        /// <returns></returns>
        protected virtual string GetFormattingUnit(SANumericUIAdapter uiAdapter)
        {
            // Empty means no unit, so the FormatString getter yields just "{0:format}" for
            // parameters that do not override this.
            return string.Empty;
        }

        /// <summary>
        /// Sets the new unit into the SANumericUIAdapter
        /// </summary>
        /// <param name="uiAdapter"></param>
        /// <param name="unit"></param>
        protected virtual void SetFormattingUnit(SANumericUIAdapter uiAdapter, string unit)
        {
            // Only the empty unit passes. The FormatString setter relies on this throwing so it
            // can restore the previous format.
            if (unit != string.Empty)
                throw new InvalidOperationException("This Parameter object does not support any units.");
        }

        /// <summary>
        /// 
        /// </summary>
        /// <remarks>This should be overridden for instances that implement FormatValue.</remarks>
        public override string FormatString
        {
            get
            {
                string format = FormattingUIAdapter.Format;
                string unit = GetFormattingUnit(this.FormattingUIAdapter);

                // Doubled braces are literal, so format "A5" and unit "dB" give "{0:A5}dB", which
                // ParseFormatString reads back to the same pair.
                return string.Format("{{0:{0}}}{1}", format, unit);
            }
            set
            {
                FormatStringInfo fsi = ParseFormatString(value);

                bool formatSet = false;
                string originalFormat = FormattingUIAdapter.Format;
                // Track whether the format was really changed, so a failed unit change undoes only
                // what this call did.
                if (this.FormattingUIAdapter.Format != fsi.Format)
                {
                    this.FormattingUIAdapter.Format = fsi.Format;
                    formatSet = true;
                }

                // Units are compared as text. SetFormattingUnit is skipped when the parsed unit
                // already matches, so a string carrying the current unit never reaches a throw.
                if (GetFormattingUnit(this.FormattingUIAdapter) != fsi.Unit)
                {
                    try
                    {
                        SetFormattingUnit(this.FormattingUIAdapter, fsi.Unit);
                    }
                    catch (Exception)  // If anything goes really wrong, put the original format back
                    {
                        // Restore the format, then rethrow the original exception to the caller.
                        if (formatSet)
                        {
                            this.FormattingUIAdapter.Format = originalFormat;
                        }
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Uses the persistent formatting adapter with its current format, unit and suffix,
            // unlike FormatValue.
            return FormattingUIAdapter.FormattedValue;
        }

        private void FormatChangedEventHandler(object sender, EventArgs args)
        {
            OnFormattedValueChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The suffix text appended to the formatted value.
        /// </summary>
        public virtual string FormattedValueSuffix
        {
            get
            {
                return FormattingUIAdapter.SuffixText;
            }
            set
            {
                FormattingUIAdapter.SuffixText = value;
            }
        }


        /// <summary>
        /// The maximum value, or end value, of the valid range (inclusive).
        /// </summary>
        public event EventHandler MaxValueChanged;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnMaxValueChanged(EventArgs e)
        {
            if (MaxValueChanged != null)
                MaxValueChanged(this, e);
        }

        /// <summary>
        /// The maximum value, or end value, of the valid range (inclusive).
        /// </summary>
        public virtual double MaxValue
        {
            get
            {
                return DataElement.MaxValue;
            }
            set
            {
                if (DataEventInProgress && !AllowReentrantCalls)
                    throw new InvalidOperationException("MaxValue cannot be modified from within a data event handler unless AllowReentrantCalls is true.");

                if (DataElement.MaxValue != value)
                {
                    DataElement.MaxValue = value;
                }
            }
        }

        /// <summary>
        /// The minimum value, or start value, of the valid range (inclusive).
        /// </summary>
        public event EventHandler MinValueChanged;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnMinValueChanged(EventArgs e)
        {
            if (MinValueChanged != null)
                MinValueChanged(this, e);
        }

        /// <summary>
        /// The minimum value, or start value, of the valid range (inclusive).
        /// </summary>
        public virtual double MinValue
        {
            get
            {
                return DataElement.MinValue;
            }
            set
            {
                if (DataEventInProgress && !AllowReentrantCalls)
                    throw new InvalidOperationException("MinValue cannot be modified from within a data event handler unless AllowReentrantCalls is true.");

                if (DataElement.MinValue != value)
                {
                    DataElement.MinValue = value;
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="s"></param>
        /// <param name="unitStr"></param>
        /// <param name="ignorecase"></param>
        /// <returns></returns>
        protected bool CheckUnits(string s, string unitStr, bool ignorecase)
        {
            // Matches the unit anywhere in s, not only at the end; with ignorecase both strings
            // are lowercased in the current culture. An empty unitStr always matches, since
            // IndexOf of an empty string is 0.
            if (ignorecase)
                return s.ToLower().IndexOf(unitStr.ToLower()) != -1;
            else
                return s.IndexOf(unitStr) != -1;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="s"></param>
        /// <param name="unitStr"></param>
        /// <returns></returns>
        protected bool CheckUnits(string s, string unitStr)
        {
            return CheckUnits(s, unitStr, true);
        }

        /// <summary>
        /// Convert a string to a double using the invariant culture.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private double SafeConvert(string s)
        {
            // Invariant culture means '.' is always the decimal separator; bad text throws
            // FormatException, which Parse catches.
            return double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="s"></param>
        /// <param name="unitStr"></param>
        /// <param name="ignorecase"></param>
        /// <returns></returns>
        protected double ExtractValue(string s, string unitStr, bool ignorecase)
        {
            if (unitStr != string.Empty)
            {
                double val;
                if (ignorecase)
                {
                    // The number is the text before the first occurrence of the unit: "2.5k" with
                    // unit "k" gives "2.5". With ignorecase the lowercased copy is cut, which
                    // still parses the same digits.
                    val = SafeConvert(s.ToLower().Substring(0, s.ToLower().IndexOf(unitStr.ToLower())));
                }
                else
                {
                    val = SafeConvert(s.Substring(0, s.IndexOf(unitStr)));
                }
                return val;
            }
            else
            {
                return SafeConvert(s);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="s"></param>
        /// <param name="unitStr"></param>
        /// <returns></returns>
        protected double ExtractValue(string s, string unitStr)
        {
            return ExtractValue(s, unitStr, true);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="s"></param>
        /// <param name="units"></param>
        /// <param name="multiplier"></param>
        /// <param name="ignorecase"></param>
        /// <returns></returns>
        protected double ParseUnits(string s, string[] units, double[] multiplier, bool ignorecase)
        {
            // The first unit in array order that occurs in s wins, so longer prefixes must come
            // before shorter look-alikes. Units and multipliers are paired by index, so multiplier
            // needs at least as many entries as units.
            for (int i = 0; i < units.Length; i++)
            {
                if (CheckUnits(s, units[i], ignorecase))
                {
                    return ExtractValue(s, units[i], ignorecase) * multiplier[i];
                }
            }
            // Falls back to the current Value when no unit occurs in s. Parse never reaches this,
            // because its list ends with the always-matching empty unit.
            return Convert.ToDouble(Value);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="s"></param>
        /// <param name="units"></param>
        /// <param name="multiplier"></param>
        /// <returns></returns>
        protected double ParseUnits(string s, string[] units, double[] multiplier)
        {
            return ParseUnits(s, units, multiplier, true);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parseString"></param>
        public override void Parse(string parseString)
        {
            double totalValue;

            // The prefixes are matched case-sensitively, so "M" (1e6) and "m" (1e-3) stay
            // distinct, "da" precedes "d" so deca is found before deci, and the final empty entry
            // reads a bare number at factor 1. For "2.5k", TryParse fails, no earlier prefix
            // occurs, and "k" gives 2.5 * 1e3 = 2500.
            string[] myUnits = { "Y", "Z", "E", "P", "T", "G", "M", "k", "h", "da", "d", "c", "m", "u", "µ", "n", "p", "f", "a", "z", "y", "" };
            double[] multiplier = { 1e24, 1e21, 1e18, 1e15, 1e12, 1e9, 1e6, 1e3, 1e2, 1e1, 1e-1, 1e-2, 1e-3, 1e-6, 1e-6, 1e-9, 1e-12, 1e-15, 1e-18, 1e-21, 1e-24, 1e0 };
            try
            {
                // A plain number is read as it is, so the exponent of "1.5E3" is not taken for
                // the exa prefix.
                if (!double.TryParse(parseString, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out totalValue))
                    totalValue = ParseUnits(parseString, myUnits, multiplier, false);
            }
            catch
            {
                totalValue = Convert.ToDouble(parseString);
            }
            // Int-valued parameters clamp to the Int32 range, so "5G" (5e9) becomes 2147483647
            // before Value is set.
            if (ValueType == typeof(int))
            {
                if (totalValue < Int32.MinValue)
                    totalValue = Int32.MinValue;
                if (totalValue > Int32.MaxValue)
                    totalValue = Int32.MaxValue;
            }
            Value = totalValue;
        }



        /// <summary>
        /// 
        /// </summary>
        public virtual INumericQuantizationProvider EntryQuantizer
        {
            get
            {
                return DataElement.EntryQuantizer;
            }
            set
            {
                DataElement.EntryQuantizer = value;
            }
        }


        private int _RpgTicksPerRevolution = 10;
        /// <summary>
        /// 
        /// </summary>
        public virtual int RpgTicksPerRevolution
        {
            get
            {
                return _RpgTicksPerRevolution;
            }
            set
            {
                _RpgTicksPerRevolution = value;
            }
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="numberOfTicks"></param>
        public abstract void RpgStep(int numberOfTicks);

        /// <summary>
        /// Separate from StepProvider: this one is kept on the parameter and raises no event when
        /// changed, while StepProvider is stored on the data element.
        /// </summary>
        private INumericStepProvider _RpgProvider = new LinearSequenceProvider(1.0);
        /// <summary>
        /// 
        /// </summary>
        public virtual INumericStepProvider RpgProvider
        {
            get
            {
                return _RpgProvider;
            }
            set
            {
                _RpgProvider = value;
            }
        }


        /// <summary>
        /// 
        /// </summary>
        public event EventHandler StepProviderChanged;
        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnStepProviderChanged(EventArgs e)
        {
            if (this.StepProviderChanged != null)
                StepProviderChanged(this, e);
        }

        /// <summary>
        /// 
        /// </summary>
        public virtual INumericStepProvider StepProvider
        {
            get
            {
                return DataElement.StepProvider;
            }
            set
            {
                // StepProviderChanged fires only when a different provider reference is stored.
                if (this.DataElement.StepProvider != value)
                {
                    this.DataElement.StepProvider = value;
                    OnStepProviderChanged(EventArgs.Empty);
                }
            }
        }



        /// <summary>
        /// 
        /// </summary>
        /// <param name="count"></param>
        public virtual void Step(int count)
        {
            ParsingUIAdapter.Step(count);
        }

        /// <summary>
        /// 
        /// </summary>
        public override void StepDown()
        {
            Step(-1);
        }

        /// <summary>
        /// 
        /// </summary>
        public override void StepUp()
        {
            Step(1);
        }


        /// <summary>
        /// 
        /// </summary>
        public new SANumericUIAdapter FormattingUIAdapter
        {
            get
            {
                return (SANumericUIAdapter)base.FormattingUIAdapter;
            }
        }


        /// <summary>
        /// 
        /// </summary>
        public new SANumericUIAdapter ParsingUIAdapter
        {
            get
            {
                return (SANumericUIAdapter)base.ParsingUIAdapter;
            }
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected override object AdjustValue(object value)
        {
            object adjustedValue;

            // Without a quantizer the value passes through unchanged, whatever its type.
            if (EntryQuantizer == null)
            {
                adjustedValue = value;
            }
            else
            {
                // The quantizer must implement the generic double interface. The value is
                // quantized as a double and converted back to its incoming runtime type, so an int
                // stays an int; Convert.ChangeType turns a result of 7.5 into 8.
                var x = Convert.ToDouble(value);
                var y = ((INumericQuantizationProvider<double>)EntryQuantizer).AdjustValue(x);
                adjustedValue = Convert.ChangeType(y, value.GetType());
            }
            return adjustedValue;
        }


        /// <summary>
        /// 
        /// </summary>
        protected Type ValueType
        {
            get { return _ValueType; }
        }

        /// <summary>
        /// Set once in the constructor; Parse compares it with typeof(int) to decide whether to
        /// clamp.
        /// </summary>
        private Type _ValueType;


        /// <summary>
        /// 
        /// </summary>
        public bool SuppressUnitDisplay
        {
            get
            {
                return this.FormattingUIAdapter.SuppressUnitDisplay;
            }
            set
            {
                var adapter = this.FormattingUIAdapter;
                // An unchanged assignment returns before touching the adapter.
                if (adapter.SuppressUnitDisplay == value)
                    return;

                adapter.SuppressUnitDisplay = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnUiAdapterSuppressUnitDisplayValueChanged(object sender, EventArgs e)
        {
            // Unit display toggles change the formatted text without changing Value, so they are
            // surfaced as FormattedValueChanged.
            OnFormattedValueChanged(EventArgs.Empty);
        }
    }
}
