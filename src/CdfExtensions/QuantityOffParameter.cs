/*
 * Wraps a decibel data element as an off-capable quantity parameter, giving the hook base an extra
 * dB fixed-unit element ranging from negative to positive infinity.
 */
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.SA.Hooks;

namespace Keysight.SA.Data.CdfExtensions
{
    public class QuantityOffParameter : HookQuantityOffParameter
    {
        public QuantityOffParameter(DecibelDataElement dataElement) : base(dataElement, new FixedUnitDataElement(0.0,
                    typeof(DecibelUnit), new RelativeAccuracy(10), true, double.NegativeInfinity, double.PositiveInfinity))
        {
        }
    }

}
