using System;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Hooks
{
    /// <summary>
    /// A parameter that reads a whole list of fields itself, with the field parsers of other SCPI
    /// parameters, up to the end of the message unit.
    /// </summary>
    public class HookListPowerParameter : ScpiParameter
    {
        public HookListPowerParameter(ListDataElement dataElement)
            : base(dataElement)
        {
        }

        public virtual bool DoIsValidFirstChar(char firstCharacter)
        {
            return base.IsValidFirstChar(firstCharacter);
        }

        /// <summary>
        /// Reads the arguments from the reader (a ScpiReader) and stages the result in the
        /// transaction (a ScpiTransaction).
        /// </summary>
        public virtual void DoParseParameter(object reader, object transaction)
        {
        }

        public override bool IsValidFirstChar(char firstCharacter)
        {
            return DoIsValidFirstChar(firstCharacter);
        }

        public override void Parse(ScpiReader reader, ScpiTransaction transaction)
        {
            DoParseParameter(reader, transaction);
        }

        public override object ParseToken(string token)
        {
            var transaction = new ScpiTransaction();
            DoParseParameter(new ScpiReader(token), transaction);
            return transaction.ValueFor(DataElement);
        }

        public override string FormatResponse(object value)
        {
            ListValue list = (ListValue)value;
            var parts = new string[list.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = Convert.ToDouble(list[i]).ToString("R", System.Globalization.CultureInfo.InvariantCulture);
            }
            return string.Join(",", parts);
        }

        protected bool HookIsValidFirstChar(ScpiParameter parameter, char firstCharacter)
        {
            return parameter.IsValidFirstChar(firstCharacter);
        }

        /// <summary>
        /// Reads one field with the parser and stages it in the element. isLastField tells that the
        /// arguments may end after this field; PmusPmt tells that they did.
        /// </summary>
        protected ParseParameterInfo ParseParameter(object reader, ScpiParameter parameter, DataElement dataElement,
            bool isLastField, object transaction)
        {
            var scpiReader = (ScpiReader)reader;
            var scpiTransaction = (ScpiTransaction)transaction;
            object value = parameter.ParseToken(scpiReader.ReadToken());
            var offParameter = parameter as HookQuantityOffParameter;
            scpiTransaction.Add(offParameter != null ? offParameter.ElementFor(value) : dataElement, value);

            bool more = scpiReader.ReadSeparator();
            if (!more && !isLastField)
            {
                throw new InstrumentException(ScpiStatusNumber.MissingParameter);
            }
            return new ParseParameterInfo(value, !more);
        }

        protected void TransactionAddValue(object transaction, ListDataElement dataElement, ListValue value)
        {
            ((ScpiTransaction)transaction).Add(dataElement, value);
        }
    }
}
