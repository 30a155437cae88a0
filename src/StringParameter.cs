using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.Ccl.Api.UI.Scpi;
using System;

namespace Keysight.SA.Data
{
    /// <summary>
    /// A parameter with a string display.
    /// </summary>
    public class StringParameter : Parameter<SASimpleUIAdapter>, IStringParameter
    {
        /// <summary>
        /// The length limit is held as a data element shared with the string element, so changing
        /// MaximumLength changes the constraint that is applied.
        /// </summary>
        public StringParameter(string defaultValue, SAIntDataElement maxLengthConstraint)
            : base(new SAStringDataElement(defaultValue, 0, maxLengthConstraint, null))
        {

            FormatProvider = EngineeringFormatter.Default;

            m_Maximum = maxLengthConstraint;
        }

        private static SAIntDataElement CreateMaxLengthDataElement() 
        {
            var dataElement = new SAIntDataElement();
            // The parameterless constructor allows strings of up to 255 characters.
            dataElement.Value = dataElement.FactoryDefaultValue = 255;
            return dataElement;
        }

        public StringParameter()
            : this(string.Empty, CreateMaxLengthDataElement())
        {
            // Only this constructor turns trimming on; instances built with explicit arguments do
            // not trim.
            this.TrimWhitespace = true;
        }

        #region DataObject

        /// <summary>
        /// The data element.
        /// </summary>
        /// <remarks>
        /// We need to use a dynamic query when communicating with firmware because the
        /// acceptable range of values may depend on firmware.
        /// </remarks>
        public new SAStringDataElement DataElement
        {
            get { return (SAStringDataElement)base.DataElement; }
        }

        /// <summary>
        /// The default value upon machine power up or preset.
        /// </summary>
        public new virtual string DefaultValue
        {
            get 
            { 
                return (string)base.DefaultValue;
            }
            set
            {
                base.DefaultValue = value;
            }
        }

        #endregion

        #region Maximum

        private SAIntDataElement m_Maximum;

        /// <summary>
        /// Raised when the maximum length changes.
        /// </summary>
        public event EventHandler MaximumLengthChanged {
            add
            {
                DataElement.MaxLengthChanged += value;
            }
            remove
            {
                DataElement.MaxLengthChanged -= value;
            }
        }

        /// <summary>
        /// The maximum length for string values.
        /// </summary>
        public virtual int MaximumLength
        {
            get
            {
                return m_Maximum.Value;
            }
            set
            {
                m_Maximum.Value = value;
            }
        }
        #endregion

        #region Text

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parseString"></param>
        public override void Parse(string parseString)
        {
            Value = parseString;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Value;
        }

        #endregion

        #region Value

        /// <summary>
        /// The previous value (before the last command used to change the value).
        /// </summary>
        public new virtual string PreviousValue
        {
            get
            {
                return (string)base.PreviousValue;
            }
        }

        #endregion

        #region Low-level API

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override ScpiParameter OnCreateScpiParameter()
        {
            return new Keysight.Ccl.Api.UI.Scpi.StringParameter((IScpiString)DataElement.InnerDataElement);
        }

        #endregion

        #region Dynamic Behavior


        /// <summary>
        /// 
        /// </summary>
        public override void StepUp()
        {
            throw new NotImplementedException("StringParameter.StepUp()");
        }

        /// <summary>
        /// 
        /// </summary>
        public override void StepDown()
        {
            throw new NotImplementedException("StringParameter.StepDown()");
        }

        #endregion

        #region Trim

        /// <summary>
        /// 
        /// </summary>
        public event EventHandler TrimWhitespaceChanged;
        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnTrimWhitespaceChanged(EventArgs e)
        {
            var h = TrimWhitespaceChanged;
            if (h != null)
                h(this, e);
        }

        /// <summary>
        /// 
        /// </summary>
        public bool TrimWhitespace
        {
            get
            {
                return m_TrimWhitespace;
            }
            set
            {
                if (m_TrimWhitespace != value)
                {
                    m_TrimWhitespace = value;
                    OnTrimWhitespaceChanged(EventArgs.Empty);
                }
            }
        }

        private bool m_TrimWhitespace;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool IsValid(string value)
        {
            if (TrimWhitespace)
                value = value.Trim();

            return base.IsValid(value);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override bool IsValid(object value)
        {
            // A non-string argument throws InvalidCastException and a null one throws when
            // trimmed; neither is caught here.
            var stringValue = (string)value;
            if (TrimWhitespace)
                stringValue = stringValue.Trim();

            return base.IsValid(stringValue);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object Validate(object value)
        {
            var stringValue = (string)value;
            // Trimming is applied only for validation; the value that is stored still comes
            // through Value or Parse untrimmed.
            if (TrimWhitespace)
                stringValue = stringValue.Trim();

            return base.Validate(stringValue);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public virtual string Validate(string value)
        {
            return (string)Validate((object)value);
        }
        #endregion

        /// <summary>
        /// Returns the associated parameter array typed as a string ParameterArray.
        /// If this parameter is not part of a parameter array, null is returned.
        /// </summary>
        public IParameterArray<string> ParameterArrayTypedValue
        {
            get
            {
                return (IParameterArray<string>)this.ParameterArray;
            }
        }

        /// <summary>
        /// The parameter's text.
        /// </summary>
        public new virtual string Value
        {
            get { return (string)base.Value; }
            set { base.Value = value; }
        }

        /// <summary>
        /// String version of locked value.
        /// </summary>
        public new virtual string ValueLocked
        {
            get { return (string)base.ValueLocked; }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        protected override void SyncOnDynamicQuery(object value)
        {
            // A non-string query result is ignored, and an unchanged string is not written again.
            if(value is string)
            {
                string oldString = Value;
                string newString = (string)value;
                if (newString != oldString)
                {
                    base.SyncOnDynamicQuery(value);
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public void AsyncSetValue(string value)
        {
            // The value is queued and applied later by the shared setter, not applied immediately.
            var asyncSetRequest = new AsyncSetQueueItem<StringParameter, string>(this, value);
            AsyncSetter.Instance.EnqueueRequest(asyncSetRequest);
        }

        /// <summary>
        /// 
        /// </summary>
        protected override void AssertValueIsConsistent()
        {
            string stringValue = Value;
            if(DataElement.Value != null)
            {
                string dataElementValue = (string)DataElement.Value;
                if(stringValue != dataElementValue)
                {
                }
            }
            if(InternalCachedValue is string)
            {
                string cachedStringValue = (string)InternalCachedValue;
                if(Value != cachedStringValue)
                {
                }
            }
        }
    }
}
