/*
 * Holds a 64-bit unsigned register value that the data element stores as a NondecimalValue,
 * converting between the two in DataElementToParameterType and ParameterToDataElementType. Values
 * can be set directly or through the async setter queue. Stepping up or down throws
 * NotSupportedException. The SCPI parameter is built over the inner data element.
 */
using System;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Data.CdfExtensions;

namespace Keysight.SA.Data {

    /// <summary>
    /// Represents a latch register value parameter.
    /// </summary>
    [CLSCompliant(false)]
    public class LatchValueParameter : Parameter<SASimpleUIAdapter>, ILatchValueParameter
	{
		/// <summary>
		/// Initializes a new instance of the LatchValueParameter class.
		/// </summary>
		public LatchValueParameter()
			: base(new SANondecimalDataElement())
		{
		}
        public SANondecimalDataElement DataElement => (SANondecimalDataElement) base.DataElement;

	    public new ulong Value 
		{ 
			get { return (ulong)base.Value; } 
			set { base.Value = value; } 
		}

	    public new ulong ValueLocked => (ulong) base.ValueLocked;

	    public new ulong DefaultValue
		{
			// Unlike Value, the default goes through DefaultValueAsObject; unboxing throws if the
			// stored default is null.
			get { return (ulong)base.DefaultValueAsObject; } 
			set { base.DefaultValueAsObject = value; }
		}

        public IParameterArray<UInt64> ParameterArrayTypedValue
        {
            get { return (IParameterArray<UInt64>)this.ParameterArray; }
        }

	    /// <summary>
	    /// A null previous value reads as 0.
	    /// </summary>
	    public new ulong PreviousValue => base.PreviousValue == null ? 0 : (ulong) base.PreviousValue;

        public void AsyncSetValue(UInt64 value)
        {
            var asyncSetQueueItem = new AsyncSetQueueItem<LatchValueParameter, UInt64>(this, value);
            AsyncSetter.Instance.EnqueueRequest(asyncSetQueueItem);
        }

        protected override void AssertValueIsConsistent()
        {
            var val = Value;
            {
                var dataElementValue = DataElement.Value as NondecimalValue;
                if (dataElementValue != null)
                {
                    var _ = (ulong) DataElementToParameterType(dataElementValue);
                }
            }
            if (InternalCachedValue is UInt64)
            {
                var _ = (ulong)InternalCachedValue;
            }
        }

        /// <summary>
        /// An already unboxed ulong passes through. Anything else is cast to NondecimalValue, which
        /// throws InvalidCastException for other types, and index 0 is read back as the ulong.
        /// </summary>
        protected override object DataElementToParameterType(Object value)
        {
            if (value is ulong)
            {
                return value;
            }
            else
            {
                var valueAsNondecimal = (NondecimalValue)value;
                return (ulong)valueAsNondecimal[0]; // get the value with the lowest index, e.g. the binary value
            }
        }

        /// <summary>
        /// Only ulongs are wrapped in a new NondecimalValue; anything else, including an existing
        /// NondecimalValue or null, is returned unchanged.
        /// </summary>
        protected override object ParameterToDataElementType(object value)
        {
            if (value is ulong)
            {
                return new NondecimalValue(((ulong)value));
            }

            return value;
        }

		/// <summary>
		/// StepUp and StepDown both route here, so they fail with the same exception and message.
		/// </summary>
		private void SteppingNotSupported()
		{
			throw new NotSupportedException("Stepping is not supported on a LatchValueParameter.");
		}

		public override void StepDown()
		{
			SteppingNotSupported();
		}

		public override void StepUp()
		{
			SteppingNotSupported();
		}

        /// <summary>
        /// Builds the SCPI latch parameter on the wrapped inner data element rather than on the
        /// wrapper.
        /// </summary>
        protected override ScpiParameter OnCreateScpiParameter() 
		{
			return new SALatchValueParameter(DataElement.InnerDataElement);
		}

        public bool IsValid(ulong value)
        {
            return base.IsValid(value);
        }

        public ulong Validate(ulong value)
        {
            // The base result is unboxed, so it must come back as a ulong.
            return (ulong)base.Validate(value);
        }
    }
}
