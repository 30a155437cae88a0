using Keysight.Ccl.Api.UI;
using Keysight.SA.Hooks;
using System;

namespace Keysight.Ccl.Api.UI.Scpi
{
    /// <summary>
    /// Adds no members of its own; the base class receives the data element and the two enum values
    /// unchanged.
    /// </summary>
    public class EnumBoolScpiParameter : HookEnumBoolScpiParameter
    {
        /// <summary>
        /// Constructs a dual-mode dropdown for a setting to use instead of the default
        /// display of an Enumeration data element with a Scpi factory.
        /// </summary>
        /// <param name="dataElement">Enumeration data element for this COM option to use</param>
        /// <param name="onValue">An enum value to use as the "on" value</param>
        /// <param name="offValue">An enum value to use as the "off" value</param>
        public EnumBoolScpiParameter(EnumDataElement dataElement, Enum onValue, Enum offValue) : base(dataElement,onValue,offValue) {  
        }
    }
}
