using System;
using SessionId = Keysight.Ccl.Api.SessionId;
using HookSADataElement = Keysight.SA.Hooks.HookSADataElement;
using DoubleDataElement = Keysight.Ccl.Api.UI.DoubleDataElement;
using NumericConstraint = Keysight.Ccl.Api.UI.NumericConstraint;
using StringDataElement = Keysight.Ccl.Api.UI.StringDataElement;
using DataElement = Keysight.Ccl.Api.UI.DataElement;

namespace Keysight.SA.Data
{

    /// <summary>
    /// SADataElement wrapping an internal StringDataElement.
    /// </summary>
    public class SAStringDataElement : SADataElement
    {

        private static ParameterCache CreateParameterCache(int minLength, SAIntDataElement maxLengthDataElement, string acceptableChars)
        {
            ParameterCache cache = new ParameterCache();
            cache.Add("MinLength", minLength);
            // Only the inner element of the max-length wrapper is stored; a null
            // maxLengthDataElement throws NullReferenceException here.
            cache.Add("MaxLengthDataElement", maxLengthDataElement.InnerDataElement);
            cache.Add("AcceptableChars", acceptableChars);
            return cache;
        }

        /// <summary>
        /// Initializes a new instance of the SAStringDataElement.
        /// </summary>
        /// <param name="factoryDefaultValue">The factory default value.</param>
        /// <param name="minLength">The minimum length.</param>
        /// <param name="maxLengthDataElement">The maximum length data element.</param>
        /// <param name="acceptableChars">The acceptable chars.</param>
        public SAStringDataElement(string factoryDefaultValue, int minLength, SAIntDataElement maxLengthDataElement, string acceptableChars)
            : base(factoryDefaultValue, CreateParameterCache(minLength, maxLengthDataElement, acceptableChars))
        {
            maxLengthDataElement.ValueChanged += MaxLengthChangedEventHandler;
        }

        /// <summary>
        /// Creates the wrapped DataElement, and is be overriden by inheriting classes.
        /// </summary>
        protected override DataElement OnCreateInnerDataElement(Object defaultValue, ParameterCache parameterCache)
        {
            // All construction arguments live in the one-shot cache built by the constructor, so a
            // later recreation has none of them and is refused.
            if (!parameterCache.IsFirstCreation)
            {
                throw new NotSupportedException("Recreating the inner string data element is not supported.");
            }
            int minLength = (int)parameterCache.Extract(this, "MinLength");
            DoubleDataElement maxLengthDataElement = (DoubleDataElement)parameterCache.Extract(this, "MaxLengthDataElement");
            string acceptableChars = (string)parameterCache.Extract(this, "AcceptableChars");
            // The inner max-length element serves as the numeric constraint, so the allowed length
            // follows its current value.
            return new StringDataElement((string)defaultValue, minLength,(NumericConstraint)maxLengthDataElement, acceptableChars);
        }

        protected override object FactoryDefaultValueAsObject
        {
            get
            {
                return this.FactoryDefaultValue;
            }
            set
            {
                this.FactoryDefaultValue = (String)value;
            }
        }


        /// <summary>
        /// Gets/sets the factory default value as a string.
        /// </summary>
        public String FactoryDefaultValue
        {
            get
            {
                // casting to native type
                return (String)HookSADataElement.GetFactoryDefaultValue(InnerDataElement);
            }
            set
            {
                HookSADataElement.SetFactoryDefaultValue(InnerDataElement, value);
            }
        }

        /// <summary>
        /// Gets the inner string data element.
        /// </summary>
        public new StringDataElement InnerDataElement
        {
            get
            {
                return (StringDataElement)base.InnerDataElement;
            }
        }

        #region Added Methods

        /// <summary>
        /// Fires when the max length has changed.
        /// </summary>
        public event EventHandler MaxLengthChanged;

        /// <summary>
        /// Raises the <see cref="E:MaxLengthChanged"/> object.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance.</param>
        protected virtual void OnMaxLengthChanged(EventArgs e)
        {
            if (MaxLengthChanged != null)
            {
                MaxLengthChanged(this, e);
            }
        }
        #endregion Added Methods

        #region Event Handlers
        /// <summary>
        /// max length changed event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance that contains the event data.</param>
        private void MaxLengthChangedEventHandler(object sender, EventArgs e)
        {
            // Relays MaxLengthChanged from a source to this element's subscribers.
            OnMaxLengthChanged(e);
        }
        #endregion Event Handlers

        
        /// <summary>
        /// Gets or sets the value with its native type as an object.
        /// </summary>
        protected override object ValueAsObject
        {
            get
            {
                return this.Value;
            }
            set
            {
                this.Value = (String)value;
            }
        }

        /// <summary>
        /// Gets or sets the value with its native type.
        /// </summary>
        public String Value
        {
            get
            {
                return (String)HookSADataElement.HookGetUnlockedValue(this.InnerDataElement);
            }
            set
            {
                this.HookSetValue(this.InnerDataElement, value);
            }
        }

        /// <summary>
        /// Gets the value with its native type as an object while ignoring the remote lock.
        /// </summary>
        protected override object ValueLockedAsObject
        {
            get
            {
                return this.ValueLocked;
            }
        }

        /// <summary>
        /// Gets the value with its native type while ignoring the remote lock.
        /// </summary>
        public String ValueLocked
        {
            get
            {
                return (String)HookSADataElement.HookGetValue(this.InnerDataElement);
            }
        }
    }
}
