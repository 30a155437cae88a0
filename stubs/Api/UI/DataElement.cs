// Stand-in for the missing host framework (Keysight.Ccl): the base of every data element.
using System;
using System.Globalization;

namespace Keysight.Ccl.Api.UI
{
    /// <summary>
    /// Holds one value of a setting. Every write goes through Constrain and raises Invalidated.
    /// Reads of Value take the global data lock; UnlockedValue does not.
    /// </summary>
    public class DataElement : IScpiSetting
    {
        /// <summary>The one lock shared by all data elements and their bookkeeping.</summary>
        public static readonly object DataLock = new object();

        private object _Value;

        public DataElement(object factoryDefaultValue)
        {
            FactoryDefaultValue = factoryDefaultValue;
            _Value = factoryDefaultValue;
        }

        /// <summary>The value the element starts with and a preset returns to; it is not constrained.</summary>
        public object FactoryDefaultValue { get; set; }

        public object Value
        {
            get
            {
                lock (DataLock)
                {
                    return ReadValue();
                }
            }
            set { Store(Constrain(value)); }
        }

        public object UnlockedValue
        {
            get { return ReadValue(); }
        }

        protected virtual object ReadValue()
        {
            return _Value;
        }

        /// <summary>Raised after every write of the value, changed or not.</summary>
        public event EventHandler Invalidated;

        /// <summary>The value this element would hold if it were given the argument.</summary>
        public virtual object Constrain(object value)
        {
            return value;
        }

        /// <summary>True when the value would be stored as it is; a value the element refuses is not.</summary>
        public virtual bool IsWithinConstraints(object value)
        {
            try
            {
                return Equals(Constrain(value), value);
            }
            catch (InstrumentException)
            {
                return false;
            }
        }

        /// <summary>Stores a value that is already constrained.</summary>
        protected void Store(object value)
        {
            lock (DataLock)
            {
                _Value = value;
            }
            if (Invalidated != null)
                Invalidated(this, EventArgs.Empty);
        }

        /// <summary>Converts to double; text and values that cannot be converted give ArgumentException.</summary>
        public static double ToDouble(object value)
        {
            if (value is double)
                return (double)value;
            if (value == null || value is string || !(value is IConvertible))
                throw new ArgumentException(string.Format("The value '{0}' is not a number.", value));
            try
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(ex.Message, ex);
            }
        }
    }

    /// <summary>A limit given as a number or taken live from another element's value.</summary>
    public class NumericConstraint
    {
        private readonly double _Limit;

        public NumericConstraint(double limit)
        {
            _Limit = limit;
        }

        public NumericConstraint(DoubleDataElement source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            Source = source;
        }

        public DoubleDataElement Source { get; private set; }

        public double Limit
        {
            get { return Source == null ? _Limit : Convert.ToDouble(Source.UnlockedValue, CultureInfo.InvariantCulture); }
        }

        public static implicit operator NumericConstraint(double limit)
        {
            return new NumericConstraint(limit);
        }

        public static explicit operator NumericConstraint(DoubleDataElement source)
        {
            return new NumericConstraint(source);
        }
    }

    /// <summary>
    /// A double value kept within its limits, rounded to its accuracy, with NaN allowed or refused.
    /// A limit linked to another element follows that element's value; when it moves, the value is
    /// clamped again and MinValueChanged or MaxValueChanged is raised.
    /// </summary>
    public class DoubleDataElement : DataElement, IScpiNumeric<double>
    {
        private readonly NumericConstraint _MinConstraint;
        private readonly NumericConstraint _MaxConstraint;
        private double _LastMin;
        private double _LastMax;

        public DoubleDataElement(double defaultValue, Accuracy accuracy, bool nanAllowed, NumericConstraint minConstraint, NumericConstraint maxConstraint)
            : base(defaultValue)
        {
            Accuracy = accuracy ?? new RelativeAccuracy(10);
            Precision = Accuracy;
            NanAllowed = nanAllowed;
            _MinConstraint = minConstraint ?? double.NegativeInfinity;
            _MaxConstraint = maxConstraint ?? double.PositiveInfinity;
            _LastMin = MinValue;
            _LastMax = MaxValue;
            if (_MinConstraint.Source != null)
                _MinConstraint.Source.Invalidated += LimitSourceInvalidated;
            if (_MaxConstraint.Source != null)
                _MaxConstraint.Source.Invalidated += LimitSourceInvalidated;
        }

        public DoubleDataElement(double defaultValue, Accuracy accuracy, NumericConstraint minConstraint, NumericConstraint maxConstraint)
            : this(defaultValue, accuracy, false, minConstraint, maxConstraint)
        {
        }

        public DoubleDataElement(double defaultValue, Accuracy accuracy)
            : this(defaultValue, accuracy, false, double.NegativeInfinity, double.PositiveInfinity)
        {
        }

        public Accuracy Accuracy { get; set; }

        public Precision Precision { get; set; }

        public bool NanAllowed { get; private set; }

        public double MinValue
        {
            get { return _MinConstraint.Limit; }
        }

        public double MaxValue
        {
            get { return _MaxConstraint.Limit; }
        }

        public INumericStepProvider<double> StepProvider { get; set; }

        public INumericQuantizationProvider EntryQuantizer { get; set; }

        public event EventHandler MinValueChanged;

        public event EventHandler MaxValueChanged;

        public override object Constrain(object value)
        {
            double number = ToDouble(value);
            if (double.IsNaN(number))
            {
                if (!NanAllowed)
                    throw new ArgumentException("NaN is not allowed for this setting.");
                return number;
            }
            return Clamp(Accuracy.Round(number));
        }

        public override bool IsWithinConstraints(object value)
        {
            double number = ToDouble(value);
            if (double.IsNaN(number))
                return NanAllowed;
            return number >= MinValue && number <= MaxValue;
        }

        private double Clamp(double number)
        {
            if (number > MaxValue)
                number = MaxValue;
            if (number < MinValue)
                number = MinValue;
            return number;
        }

        private void LimitSourceInvalidated(object sender, EventArgs e)
        {
            double min = MinValue;
            double max = MaxValue;
            bool minChanged = !min.Equals(_LastMin);
            bool maxChanged = !max.Equals(_LastMax);
            _LastMin = min;
            _LastMax = max;
            if (!minChanged && !maxChanged)
                return;

            double current = (double)UnlockedValue;
            if (!double.IsNaN(current) && Clamp(current) != current)
                Store(Clamp(current));

            if (minChanged && MinValueChanged != null)
                MinValueChanged(this, EventArgs.Empty);
            if (maxChanged && MaxValueChanged != null)
                MaxValueChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>An integer value.</summary>
    public class IntDataElement : DataElement, IScpiNumeric<int>
    {
        public IntDataElement(int defaultValue)
            : base(defaultValue)
        {
        }

        public override object Constrain(object value)
        {
            double number = ToDouble(value);
            if (double.IsNaN(number) || number < int.MinValue || number > int.MaxValue)
                throw new ArgumentException(string.Format("The value '{0}' is not an integer.", value));
            return (int)Math.Round(number, MidpointRounding.AwayFromZero);
        }
    }

    /// <summary>A boolean value.</summary>
    public class BooleanDataElement : DataElement
    {
        public BooleanDataElement(bool defaultValue)
            : base(defaultValue)
        {
        }

        public override object Constrain(object value)
        {
            if (value is bool)
                return value;
            if (value is string || !(value is IConvertible))
                throw new ArgumentException(string.Format("The value '{0}' is not a boolean.", value));
            return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
        }
    }

    /// <summary>A SCPI character-data identifier such as an application name.</summary>
    public class IdentifierDataElement : DataElement
    {
        public IdentifierDataElement(string defaultValue)
            : base(defaultValue)
        {
        }

        public override object Constrain(object value)
        {
            string text = value as string;
            if (string.IsNullOrEmpty(text))
                throw new ArgumentException("An identifier cannot be empty.");
            return text;
        }
    }
}
