using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Hooks
{
    /// <summary>
    /// A quantity in dB, or OFF, which is read as NaN and kept in the off element.
    /// </summary>
    public class HookQuantityOffParameter : ScpiParameter
    {
        private readonly QuantityParameter _ValueParameter;
        private readonly FixedUnitDataElement _OffDataElement;

        public HookQuantityOffParameter(FixedUnitDataElement dataElement, FixedUnitDataElement offDataElement)
            : base(dataElement)
        {
            _ValueParameter = new QuantityParameter(dataElement);
            _OffDataElement = offDataElement;
        }

        public override bool IsValidFirstChar(char firstCharacter)
        {
            return _ValueParameter.IsValidFirstChar(firstCharacter);
        }

        public override void Parse(ScpiReader reader, ScpiTransaction transaction)
        {
            object value = ParseToken(reader.ReadToken());
            transaction.Add(ElementFor(value), value);
        }

        /// <summary>
        /// The element a parsed value is kept in: the off element for OFF (NaN), else the dB element.
        /// </summary>
        internal DataElement ElementFor(object value)
        {
            return double.IsNaN((double)value) ? _OffDataElement : DataElement;
        }

        public override object ParseToken(string token)
        {
            if (token.Trim().ToUpperInvariant() == "OFF")
            {
                return double.NaN;
            }
            return _ValueParameter.ParseToken(token);
        }

        public override string FormatResponse(object value)
        {
            return _ValueParameter.FormatResponse(value);
        }
    }
}
