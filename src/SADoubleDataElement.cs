/*
 * Numeric data element over a DoubleDataElement, with accuracy, precision, a NaN policy and lower
 * and upper bounds. ConstraintType chooses where the bounds come from: either static numbers, or
 * the inner elements of two other SADoubleDataElement instances. Any change to the bounds, the NaN
 * policy or the constraint type builds a new inner element through CreateInnerDataElement, using a
 * cache that holds just the changed parameter. OnCreateInnerDataElement carries the entry
 * quantizer, the step provider and the min/max change subscriptions over to the new element.
 * Accuracy and precision are changed on the existing inner element instead, and are pushed on to
 * any bound elements.
 */
using System;

using Keysight.Ccl.Api.UI;
using Keysight.SA.Hooks;

namespace Keysight.SA.Data
{
    public class SADoubleDataElement : SADataElement
    {
        public SADoubleDataElement()
            : this(new ParameterCache())
        {
        }

        protected SADoubleDataElement(ParameterCache parameterCache)
            : this(new RelativeAccuracy(10), double.NegativeInfinity, double.PositiveInfinity, parameterCache)
        {
        }

        /// <summary>
        /// All construction passes through here, so the factory default always starts at 0.0 and
        /// NaN starts out not allowed.
        /// </summary>
        protected SADoubleDataElement(Accuracy accuracy, double minValue, double maxValue, ParameterCache parameterCache)
            : this(0.0, accuracy, false, minValue, maxValue, parameterCache)
        {
        }

        /// <summary>
        /// The cache is filled in the base-call argument, before the base constructor runs
        /// OnCreateInnerDataElement, so the first build finds every parameter it extracts.
        /// </summary>
        private SADoubleDataElement(double factoryDefaultValue, Accuracy accuracy, bool nanAllowed, double minValue, double maxValue, ParameterCache parameterCache)
            : base(factoryDefaultValue, AddParameters(parameterCache, accuracy, nanAllowed, minValue, maxValue))
        {
            // Set after the base constructor returns; it matches the Static value already put in
            // the cache for the first build.
            _ConstraintType = ConstraintType.Static;
        }

        /// <summary>
        /// Static because it runs before the instance exists; it returns the same cache it was
        /// given.
        /// </summary>
        private static ParameterCache AddParameters(ParameterCache parameterCache, Accuracy accuracy, bool nanAllowed, double minValue, double maxValue)
        {
             parameterCache.Add("Accuracy", accuracy);
            parameterCache.Add("NanAllowed", nanAllowed);

            parameterCache.Add("ConstraintType", ConstraintType.Static);
            parameterCache.Add("MinValue", minValue);
            parameterCache.Add("MaxValue", maxValue);

            return parameterCache;
        }

        protected sealed override DataElement OnCreateInnerDataElement(object factoryDefaultValue, ParameterCache parameterCache)
        {
            Accuracy accuracy = (Accuracy)parameterCache.Extract(this, "Accuracy");
            bool nanAllowed = (bool)parameterCache.Extract(this, "NanAllowed");
            ConstraintType constraintType = (ConstraintType)parameterCache.Extract(this, "ConstraintType");

            NumericConstraint minConstraint;
            NumericConstraint maxConstraint;
            // Static bounds come from plain numbers in the cache; dynamic bounds use the inner
            // elements of two other SADoubleDataElement instances.
            if (constraintType == ConstraintType.Static)
            {
                minConstraint = new NumericConstraint((double)parameterCache.Extract(this, "MinValue"));
                maxConstraint = new NumericConstraint((double)parameterCache.Extract(this, "MaxValue"));
            }
            else
            {
                SADoubleDataElement minValueDataElement = (SADoubleDataElement)parameterCache.Extract(this, "MinValueDataElement");
                SADoubleDataElement maxValueDataElement = (SADoubleDataElement)parameterCache.Extract(this, "MaxValueDataElement");

                // The dynamic case throws before anything is created, so the current inner element
                // stays in place.
                if (minValueDataElement == null || maxValueDataElement == null)
                {
                    throw new InvalidOperationException("MinValueDataElement and MaxValueDataElement cannot be null for a dynamic ConstraintType.");
                }

                // The bound elements are given this element's accuracy through their own Accuracy
                // setters, which may re-constrain their stored values.
                minValueDataElement.Accuracy = accuracy;
                maxValueDataElement.Accuracy = accuracy;

                minConstraint = new NumericConstraint(minValueDataElement.InnerDataElement);
                maxConstraint = new NumericConstraint(maxValueDataElement.InnerDataElement);
            }

            // On a rebuild, turning NaN off while the current value is NaN throws before the new
            // element exists. The is-double test skips integer elements, whose ValueAsObject is a
            // boxed int and so is never NaN.
            if (!parameterCache.IsFirstCreation && this.ValueAsObject is double &&
                !nanAllowed && double.IsNaN(this.Value))
            {
                throw new InvalidOperationException("NaN cannot be disabled when the current value of the data object is NaN.");
            }

            DoubleDataElement doubleDataElement = OnCreateInnerDoubleDataElement(Convert.ToDouble(factoryDefaultValue), accuracy, nanAllowed, minConstraint, maxConstraint, parameterCache);

            if (!parameterCache.IsFirstCreation)
            {
                // EntryQuantizer and StepProvider still read the old inner element here, so they
                // are copied across before the swap.
                SetEntryQuantizer(doubleDataElement, EntryQuantizer);
                doubleDataElement.StepProvider = (INumericStepProvider<double>)this.StepProvider;
            }

            // Unsubscribe from the current data element's MaxValue and MinValue change events before
            // subscribing to those of the new instance.
            if (!parameterCache.IsFirstCreation)
            {
                // Unhooking the old element stops it from raising this element's MinValueChanged
                // and MaxValueChanged after it is replaced. On the first build there is no old
                // element to unhook.
                UnsubscribeFromMaxValueChanged(InnerDataElement, MaxValueChangedEventHandler);
                UnsubscribeFromMinValueChanged(InnerDataElement, MinValueChangedEventHandler);
            }

            SubscribeToMaxValueChanged(doubleDataElement, MaxValueChangedEventHandler);
            SubscribeToMinValueChanged(doubleDataElement, MinValueChangedEventHandler);

            return doubleDataElement;
        }

        /// <summary>
        /// Override point for subclasses that need a different DoubleDataElement; SAIntDataElement
        /// uses it to reject NaN and positive FixedDigits.
        /// </summary>
        protected virtual DoubleDataElement OnCreateInnerDoubleDataElement(double factoryDefaultValue, Accuracy accuracy, bool nanAllowed, NumericConstraint minConstraint, NumericConstraint maxConstraint, ParameterCache parameterCache)
        {
            return new DoubleDataElement(factoryDefaultValue, accuracy, nanAllowed, minConstraint, maxConstraint);
        }



        #region --- Properties: Visible ---
        //---------------------------------------------------------------------------

        public virtual Accuracy Accuracy
        {
            get { return (Accuracy)InnerDataElement.Accuracy; }
            set
            {
                // The old raw value is read first, run through Constrain under the new accuracy
                // and written back. The new accuracy is then passed on to any bound elements.
                if (Accuracy != value)
                {
                    object originalValue = HookGetValue(InnerDataElement);
                    HookSetAccuracy(InnerDataElement, value);

                    originalValue = Constrain(originalValue);
                    HookSetValue(InnerDataElement, originalValue, false);

                    if (MinValueDataElement != null)
                    {
                        MinValueDataElement.Accuracy = value;
                    }

                    if (MaxValueDataElement != null)
                    {
                        MaxValueDataElement.Accuracy = value;
                    }
                }
            }
        }

        internal Precision Precision
        {
            get { return (Precision)HookGetPrecision(InnerDataElement); }
            set
            {
                if (Precision != value)
                {
                    // Works like Accuracy, except that the old value is written back without a
                    // Constrain call.
                    object originalValue = HookGetValue(InnerDataElement);
                    HookSetPrecision(InnerDataElement, value);

                    HookSetValue(InnerDataElement, originalValue, false);

                    if (MinValueDataElement != null)
                    {
                        MinValueDataElement.Precision = value;
                    }

                    if (MaxValueDataElement != null)
                    {
                        MaxValueDataElement.Precision = value;
                    }
                }
            }
        }

        #region --- ConstraintType ---
        //..........................................................

        public ConstraintType ConstraintType
        {
            get { return _ConstraintType; }
            set
            {
                if (_ConstraintType != value)
                {
                    // The bounds are captured before the rebuild, so the change events below fire
                    // only for a bound that actually moved; for example, a static maximum of 100
                    // replaced by a bound element holding 80.
                    double originalMinValue = MinValue;
                    double originalMaxValue = MaxValue;

                    ParameterCache parameterCache = new ParameterCache();
                    parameterCache.Add("ConstraintType", value);

                    // _ConstraintType is stored only after this returns. If the rebuild throws, as
                    // in the dynamic null check, the type stays as it was.
                    CreateInnerDataElement(true, parameterCache);

                    _ConstraintType = value;

                    if (MinValue != originalMinValue)
                    {
                        OnMinValueChanged(EventArgs.Empty);
                    }

                    if (MaxValue != originalMaxValue)
                    {
                        OnMaxValueChanged(EventArgs.Empty);
                    }
                }
            }
        }

        #endregion // --- ConstraintType ---

        #region --- MaxValue ---
        //..........................................................

        public event EventHandler MaxValueChanged;
        protected virtual void OnMaxValueChanged(EventArgs e)
        {
            if (MaxValueChanged != null)
            {
                MaxValueChanged(this, e);
            }
        }

        /// <summary>
        /// Relays the inner element's maximum change as this element's own MaxValueChanged, with
        /// this element as sender.
        /// </summary>
        private void MaxValueChangedEventHandler(object sender, EventArgs e)
        {
            OnMaxValueChanged(e);
        }

        public double MaxValue
        {
            get { return HookGetMaxValue(InnerDataElement); }
            set
            {
                if (MaxValue != value)
                {
                    double originalValue = Convert.ToDouble(HookGetValue(InnerDataElement));

                    // Static bounds need a rebuild with the new number. Dynamic bounds are changed
                    // by setting the Value of the bound element whose inner element the constraint
                    // was built from.
                    if (ConstraintType == ConstraintType.Static)
                    {
                        ParameterCache parameterCache = new ParameterCache();
                        parameterCache.Add("MaxValue", value);

                        CreateInnerDataElement(true, parameterCache);
                    }
                    else
                    {
                        MaxValueDataElement.Value = value;
                    }

                    // The raw value is compared before and after the change, and any difference is
                    // reported through the base ValueMayHaveChanged hook with the typed current
                    // value.
                    double newValue = Convert.ToDouble(HookGetValue(InnerDataElement));
                    if (originalValue != newValue)
                    {
                        base.ValueMayHaveChanged(ValueAsObject);
                    }
                }
            }
        }

        private SADoubleDataElement _MaxValueDataElement;
        public SADoubleDataElement MaxValueDataElement
        {
            get { return _MaxValueDataElement; }
            set
            {
                if (MaxValueDataElement != value)
                {
                    // In Static mode the element is only stored. In Dynamic mode the inner element
                    // is rebuilt first and the field is updated afterwards.
                    if (this.ConstraintType == ConstraintType.Dynamic)
                    {
                        ParameterCache parameterCache = new ParameterCache();
                        parameterCache.Add("MaxValueDataElement", value);

                        CreateInnerDataElement(true, parameterCache);
                    }

                    _MaxValueDataElement = value;
                }
            }
        }

       #endregion // --- MaxValue ---

        #region --- MinValue ---
        //..........................................................

        public event EventHandler MinValueChanged;
        protected virtual void OnMinValueChanged(EventArgs e)
        {
            if (MinValueChanged != null)
            {
                MinValueChanged(this, e);
            }
        }

        /// <summary>
        /// Relays the inner element's minimum change as this element's own MinValueChanged, with
        /// this element as sender.
        /// </summary>
        private void MinValueChangedEventHandler(object sender, EventArgs e)
        {
            OnMinValueChanged(e);
        }

        public double MinValue
        {
            get { return HookGetMinValue(InnerDataElement); }
            set
            {
                if (MinValue != value)
                {
                    double originalValue = Convert.ToDouble(HookGetValue(InnerDataElement));

                    // Same split as MaxValue: a rebuild for static bounds, and a set of the bound
                    // element's Value for dynamic ones.
                    if (ConstraintType == ConstraintType.Static)
                    {
                        ParameterCache parameterCache = new ParameterCache();
                        parameterCache.Add("MinValue", value);

                        CreateInnerDataElement(true, parameterCache);
                    }
                    else
                    {
                        MinValueDataElement.Value = value;
                    }

                    double newValue = Convert.ToDouble(HookGetValue(InnerDataElement));
                    if (originalValue != newValue)
                    {
                        base.ValueMayHaveChanged(ValueAsObject);
                    }
                }
            }
        }

        private SADoubleDataElement _MinValueDataElement;
        public SADoubleDataElement MinValueDataElement
        {
            get { return _MinValueDataElement; }
            set
            {
                // Same rule as MaxValueDataElement: the inner element is rebuilt only in Dynamic
                // mode.
                if (MinValueDataElement != value)
                {
                    if (this.ConstraintType == ConstraintType.Dynamic)
                    {
                        ParameterCache parameterCache = new ParameterCache();
                        parameterCache.Add("MinValueDataElement", value);

                        CreateInnerDataElement(true, parameterCache);
                    }

                    _MinValueDataElement = value;
                }
            }
        }

        #endregion // --- MinValue ---

        #region --- NanAllowed ---
        //..........................................................

        // nanAllowed
        public bool NanAllowed
        {
            get { return InnerDataElement.NanAllowed; }
            set
            {
                // The rebuild throws when NaN is being turned off while the current value is NaN,
                // leaving the inner element unchanged.
                if (NanAllowed != value)
                {
                    ParameterCache parameterCache = new ParameterCache();
                    parameterCache.Add("NanAllowed", value);

                    CreateInnerDataElement(true, parameterCache);
                }
            }
        }

        #endregion // --- NanAllowed ---

        #region --- StepProvider ---

        /// <summary>
        /// May return null
        /// </summary>
        public INumericStepProvider StepProvider
        {
            // The setter casts, so a provider must also implement INumericStepProvider<double>.
            get { return (INumericStepProvider)InnerDataElement.StepProvider; }
            set { InnerDataElement.StepProvider = (INumericStepProvider<double>)value; }
        }

        #endregion // --- StepProvider ---

        #region --- Value ---

        protected override object ValueAsObject
        {
            get { return Value; }
            set { Value = (double)value; }
        }

        public double Value
        {
            // The direct casts require the hooks to return a boxed double.
            get { return (double)HookGetUnlockedValue(InnerDataElement); }
            set { HookSetValue(InnerDataElement, value); }
        }

        protected override object ValueLockedAsObject
        {
            get { return ValueLocked; }
        }

        public double ValueLocked
        {
            get { return (double)HookGetValue(InnerDataElement); }
        }

        #endregion // --- Value ---

        #region --- EntryQuantizer ---

        public INumericQuantizationProvider EntryQuantizer
        {
            get { return (INumericQuantizationProvider)GetEntryQuantizer(InnerDataElement); }
            set { SetEntryQuantizer(InnerDataElement, value); }
        }

        #endregion // --- EntryQuantizer ---

        #region --- factoryDefaultValue ---

        // factoryDefaultValue
        protected override object FactoryDefaultValueAsObject
        {
            get { return FactoryDefaultValue; }
            set { FactoryDefaultValue = (double)value; }
        }

        public double FactoryDefaultValue       // This must have both a getter and setter to calm the custom data elements software.
        {
            // The factory default is read and written through static helpers on HookSADataElement,
            // not through the base FactoryDefaultValue property, so setting it here raises no
            // FactoryDefaultValueChanged.
            get { return (double)HookSADataElement.GetFactoryDefaultValue(InnerDataElement); }
            set { HookSADataElement.SetFactoryDefaultValue(InnerDataElement, value); }
        }

        #endregion // --- factoryDefaultValue ---

        /// <summary>
        /// Hides the base property with a cast, which holds because the sealed
        /// OnCreateInnerDataElement only returns DoubleDataElement instances.
        /// </summary>
        public new DoubleDataElement InnerDataElement { get { return (DoubleDataElement)base.InnerDataElement; } }

        #endregion // --- Properties: Visible ---

        #region --- Private Members ---
        //---------------------------------------------------------------------------

        private ConstraintType _ConstraintType;

        #endregion // --- Private Members ---
    }
}
