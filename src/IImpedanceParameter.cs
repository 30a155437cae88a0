/*
 * Declares the impedance parameter contract, with the same double, quantity, formatting and
 * dynamic-limit abilities as frequency; IAmplitudeBaseParameter refers to it.
 */
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    public interface IImpedanceParameter : IQuantityParameter, IDoubleParameter, IFloatingPointParameter<double>,
                                           IFormatAdapter<SANumericUIAdapter>, IDynamicMinMax<double, IDoubleParameter>
    {
        new SAImpedanceDataElement DataElement { get; }
    }
}
