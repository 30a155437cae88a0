/*
 * Forwards its own double value to one of several numeric parameters. Whenever its data element is
 * invalidated, the current value is copied into the active parameter's data element. Parameters
 * are added in order and selected by index.
 */
using System;
using System.Collections;

using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

using Keysight.SA.Hooks;

namespace Keysight.SA.Data
{
    public class SwitchableScpiParameter : HookSwitchableScpiParameter
    {
        public SwitchableScpiParameter()
            :
            base(new DoubleDataElement(0, new RelativeAccuracy(10)))
        {
            SubscribeToInvalidatedEvent(DataElement, ValueChangedEventHandler);
        }

        public void AddParameter(ScpiNumericParameter parameter)
        {
            _Parameters.Add(parameter);
        }

        private void ValueChangedEventHandler(object sender, EventArgs e)
        {
            // Copies the value into whichever parameter is active at that moment. Changing the
            // index alone copies nothing.
            HookSADataElement.StaticHookSetValue(ActiveParameter.DataElement, HookSADataElement.HookGetValue(DataElement));
        }

        public int ActiveParameterIndex
        {
            get
            {
                // An empty list reports -1. Otherwise the stored index starts at 0, and the setter
                // accepts only indices of parameters already added.
                if (_Parameters.Count == 0)
                    return -1;
                return _ActiveParameterIndex;
            }
            set
            {
                if ((value < 0) || (value >= _Parameters.Count))
                    throw new ArgumentOutOfRangeException("ActiveParameterIndex", value,
                        "The specified active parameter index is out of bounds.");
                _ActiveParameterIndex = value;
            }
        }

        public override ScpiNumericParameter ActiveParameter
        {
            get { return (ScpiNumericParameter)_Parameters[ActiveParameterIndex]; }
        }

        private int _ActiveParameterIndex;
        private ArrayList _Parameters = new ArrayList();
    }
}
