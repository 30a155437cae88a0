using System;

namespace Keysight.SA.Data
{
	public class DoubleParameter : NumericParameter<SANumericUIAdapter>, IDoubleParameter
	{
        public DoubleParameter()
            : this(new SADoubleDataElement(), "E5")
        {
        }

        protected DoubleParameter(SADoubleDataElement dataElement, string initialFormat)
			: base(dataElement, typeof(double), initialFormat)
		{
		}

		public virtual Keysight.Ccl.Api.UI.Accuracy Accuracy
		{
			get { return DataElement.Accuracy; }
			set
			{
				SetAccuracy(value);
				this.OnFormattedValueChanged(EventArgs.Empty);
			}
		}

		internal void SetAccuracy(Keysight.Ccl.Api.UI.Accuracy accuracy)
		{
			this.DataElement.Accuracy = accuracy;
		}

		internal Keysight.Ccl.Api.UI.Precision InternalPrecision
		{
			get { return this.DataElement.Precision; }
			set { this.DataElement.Precision = value; }
		}


		#region Properties

		/// <inheritdoc />
		public new IDoubleParameter DynamicMin
		{
			get { return (IDoubleParameter)base.DynamicMin; }
			set { base.DynamicMin = value; }
		}

		/// <inheritdoc />
		public new IDoubleParameter DynamicMax
		{
			get { return (IDoubleParameter)base.DynamicMax; }
			set { base.DynamicMax = value; }
		}

		/// <inheritdoc />
		public virtual double DefaultValue
		{
			get
			{
				return (double)base.DefaultValue;
			}
			set
			{
				base.DefaultValue = value;
			}
		}

		/// <inheritdoc />
		public virtual bool NanAllowed
		{
			get { return DataElement.NanAllowed; }
			set { DataElement.NanAllowed = value; }
		}

		/// <inheritdoc />
		public virtual double PreviousValue
		{
			get
			{
				return base.PreviousValue != null ? (double)base.PreviousValue : 0;
			}
		}

		#endregion

		#region Methods

		/// <inheritdoc />
		public override void RpgStep(int numberOfTicks)
		{
			this.Value = ((Keysight.Ccl.Api.UI.INumericStepProvider<double>)this.RpgProvider).GetNextValue(this.Value, numberOfTicks);
		}

		/// <inheritdoc />
		public virtual bool IsValid(double value)
		{
			return base.IsValid(value);
		}

		/// <inheritdoc />
		public virtual double Validate(double value)
		{
			return (double)this.Validate((object)value);
		}

		public virtual double Value
		{
			get
			{
				return (double)base.Value;
			}
			set
			{
				base.Value = value;
			}
		}

		public virtual double ValueLocked
		{
			get
			{
				return (double)base.ValueLocked;
			}
		}

		public IParameterArray<double> ParameterArrayTypedValue
		{
			get { return (IParameterArray<double>)ParameterArray; }
		}


		#endregion

		protected override void SyncOnDynamicQuery(object value)
		{
			if (value is double)
			{
				double protocolValue = (double)value;
				double hmiValue = this.Value;
				if (double.IsNaN(protocolValue) && double.IsNaN(hmiValue))
					return;

				if (double.IsNegativeInfinity(protocolValue) && double.IsNegativeInfinity(hmiValue))
					return;

				if (double.IsPositiveInfinity(protocolValue) && double.IsPositiveInfinity(hmiValue))
					return;

				if (protocolValue != hmiValue)
					base.SyncOnDynamicQuery(value);
			}
		}

        public void AsyncSetValue(double value)
        {
            var asyncSetQueueItem = new AsyncSetQueueItem<DoubleParameter, double>(this, value);
            AsyncSetter.Instance.EnqueueRequest(asyncSetQueueItem);
        }

#if TRACE
        protected override void AssertValueIsConsistent()
        {
            if (InternalCachedValue is double)
            {
                double cachedValue = DataElement.Value;
                double currentValue = this.Value;
                double previouslyCachedValue = (double)InternalCachedValue;

                if (double.IsNaN(currentValue) && double.IsNaN(previouslyCachedValue) && double.IsNaN(cachedValue))
                    return;

                if (double.IsNegativeInfinity(currentValue) && double.IsNegativeInfinity(previouslyCachedValue) && double.IsNegativeInfinity(cachedValue))
                    return;

                if (double.IsPositiveInfinity(currentValue) && double.IsPositiveInfinity(previouslyCachedValue) && double.IsPositiveInfinity(cachedValue))
                    return;
            }
        }
#endif


		SANumericUIAdapter IFormatAdapter<SANumericUIAdapter>.FormattingUIAdapter
		{
			get { return this.FormattingUIAdapter; }
		}

		SANumericUIAdapter IFormatAdapter<SANumericUIAdapter>.ParsingUIAdapter
		{
			get { return this.ParsingUIAdapter; }
		}
	}
}
