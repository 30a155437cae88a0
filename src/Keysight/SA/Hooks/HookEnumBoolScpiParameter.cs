using System;
using System.Globalization;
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
            string text = token.Trim().ToUpperInvariant();
            if (text == "ON")
            {
                return _OnValue;
            }
            if (text == "OFF")
            {
                return _OffValue;
            }
            double number;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return Math.Round(number) != 0 ? _OnValue : _OffValue;
            }
            throw new Keysight.Ccl.Api.InstrumentException(Keysight.Ccl.Api.ScpiStatusNumber.DataTypeError);
        }

        public override string FormatResponse(object value)
        {
            return _OnValue.Equals(value) ? "1" : "0";
        }
    }
}
