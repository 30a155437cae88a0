using System;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.SA.Hooks;

namespace Keysight.SA.Data.CdfExtensions
{
	public class SAScpiCommand : HookSAScpiCommand
	{
	    public SAScpiCommand(IDataObject dataObject, ScpiParameter scpiParameter, CommandUIAction commandUIAction) :
            this(dataObject, new ScpiParameter[] { scpiParameter }, commandUIAction, null)
	    {
	    }

        public SAScpiCommand(ImmediateAction immediateAction, ScpiParameter[] scpiParameters,
            CommandUIAction commandUIAction) : this(immediateAction, scpiParameters, commandUIAction, null)
	    {
	    }

        public SAScpiCommand(IParameterArray parameterArray, ScpiParameterArray scpiParameterArray,
            CommandUIAction commandUIAction, SANumericSuffixDataElement numericSuffixDataElement):
            this(parameterArray, new ScpiParameter[] { scpiParameterArray }, commandUIAction, numericSuffixDataElement)
	    {
	    }

        /// <summary>
        /// All public constructors pass through here; only the parameter-array constructor supplies
        /// a numeric suffix element, the others pass null.
        /// </summary>
        internal SAScpiCommand(IScpiFactoryObject scpiFactoryObject, ScpiParameter[] scpiParameters,
            CommandUIAction commandUIAction, SANumericSuffixDataElement numericSuffixDataElement) : 
            base(scpiParameters, commandUIAction)
        {
            //Stash data objects away to get enabled status and error messages
            _ScpiFactoryObject = scpiFactoryObject;

            //Store the NumericSuffixDataElement for later use
            _NumericSuffixDataElement = numericSuffixDataElement;
        }

        public SANumericSuffixDataElement NumericSuffixDataElement
        {
            get
            {
                return _NumericSuffixDataElement;
            }
        }

        /// <summary>
        /// The DataElement used by sugar level to retrieve the value of the control.  For example: UI.Switch storing
        /// 0 or 1 in associated FlagDataElement as the value of the user control is changed.
        /// </summary>
        public override DataElement RetrieveDataElement
        {
            // Null unless the command was built from a parameter array.
            get { return NumericSuffixDataElement; }
        }

        /// <summary>
        /// Returns the current state of the command, that is, can it be exercised and if not, what are the error
        /// codes and messages.
        /// </summary>
        /// <param name="valueToCheck">When the DataElement associated with this command is a ParameterArray, this
        /// parameter contains the parameter array index this command is being checked against.</param>
        /// <param name="disabledMessage">A string associated with the reason why this device object is disabled.
        /// </param>
        /// <param name="disabledNumber">An integer associated with the reason why this device object is disabled.
        /// </param>
        /// <returns>Boolean value indicating enabled state.</returns>
        public override bool IsEnabled(int valueToCheck, out string disabledMessage,
            out ScpiStatusNumber disabledNumber)
        {
            IScpiFactoryObject indexedFactoryObject;
            // Parameter arrays are checked per element, so each numeric suffix has its own enabled
            // state and error message.
            if (this.ScpiFactoryObject is IParameterArray)
            {
                // Converts the suffix to an array index; for a one-based suffix, 1 selects element
                // 0. A suffix of 0 on a one-based array gives index -1.
                int index = (NumericSuffixDataElement.IsZeroBased) ? valueToCheck : (valueToCheck - 1);
                // This branch uses NumericSuffixDataElement, which only the parameter-array
                // constructor sets.
                IParameterArray parameterArray = (IParameterArray)this.ScpiFactoryObject;
                indexedFactoryObject = parameterArray[index];
            }
            else
            {
                indexedFactoryObject = this.ScpiFactoryObject;
            }

            disabledMessage = indexedFactoryObject.DisabledErrorMessage;
            disabledNumber = indexedFactoryObject.DisabledErrorNumber;
            return indexedFactoryObject.Enabled;

        }

        public IScpiFactoryObject ScpiFactoryObject
        {
            get
            {
                return _ScpiFactoryObject;
            }
        }

        #region Private Members

        private SANumericSuffixDataElement _NumericSuffixDataElement;
        private IScpiFactoryObject _ScpiFactoryObject;

        #endregion Private Members
	}
}
