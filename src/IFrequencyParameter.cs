/*
 * Declares the frequency parameter contract, which has the same quantity, floating-point,
 * formatting and dynamic-limit abilities as amplitude plus a precision. A matching array's indexer
 * returns frequency parameters.
 */
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    public interface IFrequencyParameter : IQuantityParameter, IDoubleParameter, IFloatingPointParameter<double>,
                                           IFormatAdapter<SANumericUIAdapter>, IDynamicMinMax<double, IDoubleParameter>
    {
        new SAFrequencyDataElement DataElement { get; }

        Precision Precision { get; set; }
    }

    public interface IFrequencyParameterArray : IDoubleParameterArray
    {
        new IFrequencyParameter this[int index] { get; }
    }
}
