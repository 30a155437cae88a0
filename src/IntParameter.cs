/*
 * Presents the numeric base parameter as int: typed properties cast the base's object values, and
 * limits and dynamic limits are narrowed to int and IIntParameter. Values change through Value,
 * RPG stepping or the async setter queue. Dynamic query results are forwarded only when they
 * differ, and a debug check compares the typed value with the data element and the cache.
 */
using System;
using System.Diagnostics;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Convert = System.Convert;

namespace Keysight.SA.Data {

    /// <summary>
    /// Helps manage a user interface parameter / setting.
    /// </summary>
    public class IntParameter : NumericParameter<SANumericUIAdapter>, IIntParameter
    {
		/// <summary>
        /// Initializes a new instance of IntParameter class.
        /// </summary>
        public IntParameter()
            : base(new SAIntDataElement(), typeof (int), "D")
        {
        }

        public virtual bool IsValid(int value)
        {
            return base.IsValid(value);
        }

        public virtual int Validate(int value)
        {
            // Boxing first selects the object overload of Validate; passing the int directly would
            // call this method again.
            return (int)Validate((object)value);
        }

        /// <summary>
        /// The getters unbox, so they throw if the base holds a limit that is not a boxed int.
        /// </summary>
        public new int MinValue
        {
            get { return (int)base.MinValue; }
            set { base.MinValue = value; }
        }

        public new int MaxValue
        {
            get { return (int)base.MaxValue; }
            set { base.MaxValue = value; }
        }

        public new IIntParameter DynamicMin
        {
            get { return (IIntParameter)base.DynamicMin; }
            set { base.DynamicMin = value; }
        }

        public new IIntParameter DynamicMax
        {
            get { return (IIntParameter)base.DynamicMax; }
            set { base.DynamicMax = value; }
        }

        public IParameterArray<int> ParameterArrayTypedValue
        {
            get { return (IParameterArray<int>)this.ParameterArray; }
        }

        public SAIntDataElement DataElement => (SAIntDataElement) base.DataElement;

	    public new virtual int DefaultValue
		{
			get { return (int)base.DefaultValue; }
			set { base.DefaultValue = value; }
		}

        public new int PreviousValue
        {
            // A missing previous value reads as 0 rather than falling back to DefaultValue.
            get { return (base.PreviousValue == null) ? 0 : (int)base.PreviousValue; }
        }

        public override void RpgStep(int numberOfTicks)
        {
            // If the provider returns a double, Convert.ToInt32 rounds halves to even (2.5 becomes
            // 2, 3.5 becomes 4) and throws OverflowException outside the int range.
            Value = Convert.ToInt32(RpgProvider.GetNextValue(Value, numberOfTicks));
        }

        public new int Value 
		{ 
			// Unboxing assumes the base holds an int; a null base value throws here.
			get { return (int)base.Value; } 
			set { base.Value = value; } 
		}

	    public new int ValueLocked => (int) base.ValueLocked;

	    #region Helper Methods

        protected override void SyncOnDynamicQuery(object value)
        {
            // Only boxed ints that differ from the current Value reach the base; a boxed long or
            // double of the same number is dropped.
            if (value is int && (int)value != Value)
            {
                base.SyncOnDynamicQuery(value);
            }
        }

        public void AsyncSetValue(int value)
        {
            // Queues the request on the AsyncSetter singleton; Value is not assigned in this
            // method.
            var asyncSetQueueItem = new AsyncSetQueueItem<IntParameter, int>(this, value);
            AsyncSetter.Instance.EnqueueRequest(asyncSetQueueItem);
        }

        protected override void AssertValueIsConsistent()
        {
            var val = Value;
            const string message = Constants.ValueIsInconsistentMessage;
            var dataElementValue = DataElement.Value;
            // Debug-only check that the typed Value equals the data element's value; the cached
            // value is compared only when it holds an int.
            Debug.Assert(val == dataElementValue, message);
            if (InternalCachedValue is int)
            {
                Debug.Assert(val == (int)InternalCachedValue, message);
            }
        }
        #endregion

        SANumericUIAdapter IFormatAdapter<SANumericUIAdapter>.FormattingUIAdapter { get { return FormattingUIAdapter; } }
        SANumericUIAdapter IFormatAdapter<SANumericUIAdapter>.ParsingUIAdapter  { get { return ParsingUIAdapter; } }
    }
}
