using System;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Hooks
{
    /// <summary>
    /// A numeric SCPI parameter whose value goes to whichever numeric parameter is active; the
    /// active one also reads the argument and writes the answer, with its own units and limits.
    /// </summary>
    public abstract class HookSwitchableScpiParameter : ScpiNumericParameter
    {
        protected HookSwitchableScpiParameter(DoubleDataElement dataElement)
            : base(dataElement)
        {
        }

        public abstract ScpiNumericParameter ActiveParameter { get; }

        /// <summary>
        /// The handler runs whenever the element is written.
        /// </summary>
        protected static void SubscribeToInvalidatedEvent(DataElement element, EventHandler handler)
        {
            element.Invalidated += handler;
        }

        public override object ParseToken(string token)
        {
            return ActiveParameter.ParseToken(token);
        }

        public override string FormatResponse(object value)
        {
            return ActiveParameter.FormatResponse(value);
        }
    }
}
