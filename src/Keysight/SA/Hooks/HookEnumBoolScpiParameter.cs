using System;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Hooks
{
    /// <summary>
    /// A two-valued enum setting read and answered as a boolean: ON or a non-zero number gives the
    /// on value, OFF or 0 the off value; the answer is 1 or 0.
    /// </summary>
    public class HookEnumBoolScpiParameter : ScpiParameter
    {
        private readonly Enum _OnValue;
        private readonly Enum _OffValue;

        public HookEnumBoolScpiParameter(EnumDataElement dataElement, Enum onValue, Enum offValue)
            : base(dataElement)
        {
            _OnValue = onValue;
            _OffValue = offValue;
        }

        public override object ParseToken(string token)
        {
            return BoolParameter.ParseBoolean(token) ? _OnValue : _OffValue;
        }

        public override string FormatResponse(object value)
        {
            return _OnValue.Equals(value) ? "1" : "0";
        }
    }
}
