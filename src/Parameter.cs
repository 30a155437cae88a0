using System;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Hooks;

namespace Keysight.SA.Data
{
    /// <summary>
    /// 
    /// </summary>
    /// <typeparam name="TAdapter"></typeparam>
    public abstract class Parameter<TAdapter> : DataObject<TAdapter>, IParameter
        where TAdapter : SASimpleUIAdapter
    {
        #region Constructor
        /// <summary>
        /// 
        /// </summary>
        /// <param name="dataElement"></param>
        protected Parameter(SADataElement dataElement)
            : base(dataElement)
        {
        }
        #endregion


        #region Text
        /// <summary>
        /// The formatted Value - based on FormatString and the localized unit name.
        /// </summary>
        /// <exception cref="System.FormatException">The string is not in correct format.</exception>
        /// <exception cref="System.OverflowException">The number represented in the string is out of range.</exception>
        public string FormattedValue
        {
            get
            {
                return base.FormattedValue;
            }
            set
            {
                // Setting the text does not store it directly; it is parsed, and the base Parse
                // ignores the text unless a subclass overrides it.
                Parse(value);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="s"></param>
        /// <remarks>To be implemented by derived class</remarks>
        public virtual void Parse(string s)
        {           
        }
        #endregion

        #region State

        /// <summary>
        /// Notify changes to the minimum and maximum and provide for behavior
        /// changes when they change
        /// </summary>
        public event EventHandler Invalid
        {
            // Handlers added to this event are dropped, so it never fires.
            add { }
            remove { }
        }

        /// <summary>
        /// Notify changes to the minimum and maximum and provide for behavior
        /// changes when they change
        /// </summary>
        public event EventHandler Validated
        {
            add { }
            remove { }
        }
        #endregion

        #region Value
        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public virtual object Validate(object value)
        {
            // The value is first converted to the data element's type, then moved to the nearest
            // value within the limits, and given back in the parameter's type.
            object closestValue = DataElement.Constrain(ParameterToDataElementType(value));
            return DataElementToParameterType(closestValue);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        /// <remarks>
        /// Need to use ParameterToDataElementType() so this sub-method can be called via reflection.
        /// </remarks>
        public virtual bool IsValid(object value)
        {
            try
            {
                // A value that cannot be converted to the element type counts as invalid instead
                // of throwing.
                return HookSADataElement.IsWithinConstraints(DataElement.InnerDataElement, ParameterToDataElementType(value));
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
        #endregion

        #region Step
        /// <summary>
        /// 
        /// </summary>
        public abstract void StepDown();

        /// <summary>
        /// 
        /// </summary>
        public abstract void StepUp();
        #endregion
    }
}
