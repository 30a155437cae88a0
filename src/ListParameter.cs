using System;
using System.ComponentModel;
using System.Diagnostics;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using ListParameter = Keysight.Ccl.Api.UI.Scpi.ListParameter;

namespace Keysight.SA.Data {

	/// <summary>
	/// <para>Represents a parameter that holds a list of values.</para>
	/// </summary>
	public class ListParameter : Parameter<SASimpleUIAdapter>, IListParameter {

		/// <summary>
		/// Initializes a new instance of ListParameter class.
		/// </summary>
		public ListParameter()
			: base(new SAListDataElement())
		{
		}

	    public SAListDataElement DataElement => (SAListDataElement) base.DataElement;

	    protected override ScpiParameter OnCreateScpiParameter() {
			// Each list element is parsed by a remote-command parameter taken from ElementType, so
			// that setter has to run before this node is created.
			var scpiElementParameter = _ElementType.CreateScpiParameter();
			var scpiParameter = new Keysight.Ccl.Api.UI.Scpi.ListParameter(DataElement.InnerDataElement, scpiElementParameter);

		    // Only numeric and enum lists get an empty-list response; string and int lists do not.
		    if(DataElement.ElementType == typeof (double) 
				|| DataElement.ElementType == typeof (float) 
				|| DataElement.ElementType.IsEnum)
		    {
		        scpiParameter.EmptyListResponseEnabled = true;
		    }

            // Ignore the ListParameter.EnableBlockInput and ListParameter.OutputFormat settings and set them here to the behaviors we expect.
            scpiParameter.EnableAsciiListInput = true;
			// Whatever was configured, input is forced to ASCII lists only, with block input off
			// and ASCII output.
			if (scpiParameter.EnableBlockInput)
			{
				scpiParameter.EnableBlockInput = false;
			}
			if (scpiParameter.OutputFormat != ListResponseFormat.Ascii)
			{
				scpiParameter.OutputFormat = ListResponseFormat.Ascii;				
			}
		    return scpiParameter;
		}

		public new ListValue DefaultValue
		{
			get { return (ListValue) base.DefaultValue; }
			set { base.DefaultValue = value; }
		}


		/// <summary>
		/// Until ElementType is assigned, elements are treated as doubles.
		/// </summary>
		private IParameter _ElementType = new DoubleParameter();

		public IParameter ElementType
		{
			get { return _ElementType; }
			set {
				if (_ElementType != value)
				{
					// The data element's element type is taken from the runtime type of the new
					// element's default value, so a null default throws here.
					DataElement.ElementType = value.DefaultValue.GetType();
					_ElementType = value;
				}
			}
		}

		public int MaxLength
		{
			get { return DataElement.MaxLength; }
			set { DataElement.MaxLength = value; }
		}

		public string MaxLengthErrorMessage
		{
			get { return DataElement.MaxLengthErrorMessage; }
			set { DataElement.MaxLengthErrorMessage = value; }
		}

		public new ListValue PreviousValue => (ListValue) base.PreviousValue;

	    private void ListParameterCannotBeStepped() {
			throw new NotSupportedException("A ListParameter cannot be stepped.");
		}

		public override void StepDown() {
			ListParameterCannotBeStepped();
		}

		public override void StepUp() {
			ListParameterCannotBeStepped();
		}

		public new ListValue Value
		{
			get { return (ListValue) base.Value; }
			set { base.Value = value; }
		}

        public new ListValue ValueLocked => (ListValue) base.ValueLocked;

	    /// <summary>
		/// Helps validate a new or incoming value for this parameter.
		/// </summary>
		/// <param name="value">The value to validate.</param>
		/// <returns>true if the value is valid; otherwise false.</returns>
		public bool IsValid(ListValue value) {
			return base.IsValid(value);
		}


		/// <summary>
		/// <para>Helps validate a new or incoming value for this parameter.</para>
		/// </summary>
		/// <param name="value">The value to validate.</param>
		/// <remarks>If a validation issue is detected an exception is thrown.</remarks>
		public new ListValue Validate(ListValue value) {
			return (ListValue) base.Validate(value);
		}

		protected override void SyncOnDynamicQuery(object value)
		{
			// An incoming list whose element type differs from the current one is converted
			// element by element before being applied.
			if (value is ListValue && (ListValue) value != Value)
			{
				ListValue currentValue = Value;
				ListValue dynamicValue = (ListValue)value;
				if (currentValue.ElementType != dynamicValue.ElementType)
				{
					if (currentValue.ElementType == typeof (double))
					{
						double[] doubleArray = new double[dynamicValue.Length];
						for (int i = 0; i < dynamicValue.Length; i++)
						{
							// Use Convert.ChangeType to attempt to convert the values. To deal with situations where the dynamic
							// values have been made up like "unknown" or are otherwise unconvertible we try to implement a fallback.
							try
							{
								// Have to use Convert.ChangeType because the value is stored as object  
													// and if we do a straight cast. (double)dynamicValue[i] 
													// then it will not compile 
								// unless value is first converted to an object (object)dynamicValue[i].
								// by using Convert.ChangeType we avoid having to type check for all value types.
								doubleArray[i] = (double)(Convert.ChangeType(dynamicValue[i], currentValue.ElementType));
							}
							catch (Exception ex)
							{
								Trace.WriteLine(
									String.Format("SyncOnDynamicQuery() {0} converting from {1} to {2}: {3}",
										ex.GetType().Name, dynamicValue.ElementType.Name, currentValue.ElementType.Name, ex.Message),
									this.GetType().Name);
								return;
							}
						}
						dynamicValue = new ListValue(doubleArray);
					}
					else if (currentValue.ElementType == typeof (float))
					{
						float[] floatArray = new float[dynamicValue.Length];
						for (int i = 0; i < dynamicValue.Length; i++)
						{
							try
							{
								floatArray[i] = (float)(Convert.ChangeType(dynamicValue[i], currentValue.ElementType));
							}
							catch (Exception ex)
							{
								Trace.WriteLine(
									String.Format("SyncOnDynamicQuery() {0} converting from {1} to {2}: {3}",
										ex.GetType().Name, dynamicValue.ElementType.Name, currentValue.ElementType.Name, ex.Message),
									this.GetType().Name);
								return;
							}
						}
						dynamicValue = new ListValue(floatArray);
					}
					else if (currentValue.ElementType == typeof (int))
					{
						int[] intArray = new int[dynamicValue.Length];
						for (int i = 0; i < dynamicValue.Length; i++)
						{
							try
							{
								intArray[i] = (int)(Convert.ChangeType(dynamicValue[i], currentValue.ElementType));
							}
							catch (Exception ex)
							{
								Trace.WriteLine(
									String.Format("SyncOnDynamicQuery() {0} converting from {1} to {2}: {3}",
										ex.GetType().Name, dynamicValue.ElementType.Name, currentValue.ElementType.Name, ex.Message),
									this.GetType().Name);
								return;
							}
						}
						dynamicValue = new ListValue(intArray);
					}
					else if(currentValue.ElementType == typeof(string))
					{
						string[] stringArray = new string [dynamicValue.Length];
						for (int i = 0; i < dynamicValue.Length; i++)
						{
							// Every element can be turned into a string, so this branch cannot
							// fail.
							stringArray[i] = dynamicValue[i].ToString();
						}
						dynamicValue = new ListValue(stringArray);
					}
					else
					{
						Trace.WriteLine(String.Format("SyncOnDynamicQuery() cannot convert from type {0} to type {1}",
										dynamicValue.ElementType.Name, currentValue.ElementType.Name), this.GetType().Name);
						return;
					}
				}
				base.SyncOnDynamicQuery(dynamicValue);
			}
            
		}

        public void AsyncSetValue(ListValue value)
        {
            var asyncSetQueueItem = new AsyncSetQueueItem<ListParameter, ListValue>(this, value);
            AsyncSetter.Instance.EnqueueRequest(asyncSetQueueItem);
        }

		public IParameterArray<ListValue> ParameterArrayTypedValue
	    {
		    get { return (IParameterArray<ListValue>) this.ParameterArray; }
	    }

	    protected override void AssertValueIsConsistent()
        {
            var val = Value;
            {
                var dataElementValue = DataElement.Value;
                if (dataElementValue != null)
                {
                    var _ = DataElement.Value;
                }
            }
            if (InternalCachedValue is ListValue)
            {
                var _ = (ListValue)InternalCachedValue;
            }
        }

	}
}
