using System;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.SA.Data.CdfExtensions;

namespace Keysight.SA.Data
{
	public class BooleanParameter : Parameter<SASimpleUIAdapter>, IBooleanParameter
	{
		private bool _WrapAround = true;
		
		public BooleanParameter()
            : base(new SABooleanDataElement())
		{
		}

        protected override ScpiParameter OnCreateScpiParameter()
        {
            return new BoolParameter(DataElement.InnerDataElement);
        }

		protected SABooleanDataElement DataElement
		{
			get
			{
				return (SABooleanDataElement)base.DataElement;
			}
		}

		public bool DefaultValue
		{
			get
			{
				return (bool)base.DefaultValue;
			}
			set
			{
				base.DefaultValue = value;
			}
		}

		public override void Parse(string stringToParse)
		{
			string s = stringToParse.ToUpper();
			bool b;
			if ((s == "ON") || (s == "TRUE"))
			{
				b = true;
			}
			else if ((s == "OFF") || (s == "FALSE"))
			{
				b = false;
			}
			else
			{
				throw new ArgumentException(string.Format("Could not parse \"{0}\".", stringToParse));
			}
			Value = b;
		}

		public override string ToString()
		{
			return Value ? "On" : "Off";
		}

		protected override object PreviousValueAsObject
		{
			get
			{
				return base.PreviousValueAsObject as bool?;
			}
		}

		public bool PreviousValue
		{
			get
			{
				return base.PreviousValue != null ? (bool)base.PreviousValue : DefaultValue;
			}
		}

		private void ToggleValue()
		{
			Value = !Value;
		}

		public override void StepDown()
		{
			ToggleValue();
		}

		public override void StepUp()
		{
			ToggleValue();
		}

		protected override object ValueAsObject
		{
			get
			{
				return Value;
			}
			set
			{
				Value = (bool)value;
			}
		}

		public bool Value
		{
			get
			{
				return (bool)base.ValueAsObject;
			}
			set
			{
				base.ValueAsObject = value;
			}
		}

		protected override object ValueLockedAsObject
		{
			get { return ValueLocked; }
		}

		public bool ValueLocked
		{
			get
			{
				return (bool)base.ValueLocked;
			}
		}

		protected override void SyncOnDynamicQuery(object value)
		{
			if (value is bool && (bool)value != Value)
				base.SyncOnDynamicQuery(value);
		}

		public void AsyncSetValue(bool value)
		{
			var asyncSetQueueItem = new AsyncSetQueueItem<BooleanParameter, bool>(this, value);
			AsyncSetter.Instance.EnqueueRequest(asyncSetQueueItem);
		}

#if TRACE
        protected override void AssertValueIsConsistent()
        {
            bool currentValue = Value;
            bool cachedValue = DataElement.Value;
            if (InternalCachedValue is bool)
            {
                bool valueToCompare = Value;
                bool anotherPreviouslyCachedValue = (bool)InternalCachedValue;
            }
        }
#endif

		public bool IsValid(bool value)
		{
			return base.IsValid(value);
		}

		public bool Validate(bool value)
		{
			return (bool)base.Validate(value);
		}

		public IParameterArray<bool> ParameterArrayTypedValue
		{
			get { return (IParameterArray<bool>)ParameterArray; }
		}

		public bool WrapAround
		{
			get { return _WrapAround; }
			set { _WrapAround = value; }
		}
	}
}
