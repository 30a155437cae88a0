using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using QueryParameterValue = Keysight.SA.Data.QueryParameterValue;

namespace Keysight.SA.Hooks
{
    /// <summary>
    /// A quantity SCPI parameter that hands reading and answering to the quantity parameter that
    /// CurrentQuantityParameter picks.
    /// </summary>
    public class HookQuantityParameter : QuantityParameter
    {
        public HookQuantityParameter(FixedUnitDataElement dataElement)
            : base(dataElement)
        {
        }

        public virtual QuantityParameter CurrentQuantityParameter
        {
            get { return this; }
        }

        /// <summary>
        /// The answer to a query with an optional MINimum, MAXimum or DEFault argument.
        /// </summary>
        public virtual double SADataQueryCalled(QueryParameterValue queryParameterValue)
        {
            return HookQueryCalled(CurrentQuantityParameter, queryParameterValue);
        }

        /// <summary>
        /// The quantity's minimum or maximum for MINimum or MAXimum, else its current value.
        /// </summary>
        protected static double HookQueryCalled(QuantityParameter quantityParameter, QueryParameterValue queryParameterValue)
        {
            DoubleDataElement element = quantityParameter.DataElement;
            switch (queryParameterValue)
            {
                case QueryParameterValue.Minimum:
                    return element.MinValue;
                case QueryParameterValue.Maximum:
                    return element.MaxValue;
                default:
                    return (double)element.UnlockedValue;
            }
        }

        public override void Parse(ScpiReader reader, ScpiTransaction transaction)
        {
            if (CurrentQuantityParameter == this)
            {
                base.Parse(reader, transaction);
            }
            else
            {
                CurrentQuantityParameter.Parse(reader, transaction);
            }
        }

        public override object ParseToken(string token)
        {
            return CurrentQuantityParameter == this ? base.ParseToken(token) : CurrentQuantityParameter.ParseToken(token);
        }

        public override string FormatResponse(object value)
        {
            return CurrentQuantityParameter == this ? base.FormatResponse(value) : CurrentQuantityParameter.FormatResponse(value);
        }
    }
}
