/*
 * Declares the amplitude parameter contracts. The base interface combines the double, quantity,
 * floating-point, formatting and dynamic-limit abilities with an amplitude unit, an impedance and
 * an internal unit. The derived interface adds per-unit enabling, a reference level, and setting
 * or reading the value in a chosen unit.
 */
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    public interface IAmplitudeBaseParameter : IQuantityParameter, IDoubleParameter, IFloatingPointParameter<double>,
                                               IFormatAdapter<SANumericUIAdapter>, IDynamicMinMax<double, IDoubleParameter>
    {
        IAmplitudeUnitParameter AmplitudeUnit { get; set; }

        new SAQuantityWithImpedanceDataElement DataElement { get; }

        IImpedanceParameter Impedance { get; set; }

        AntennaAmplitudeUnit InternalUnit { get; set; }
    }

    public interface IAmplitudeParameter : IAmplitudeBaseParameter
    {
        new SAAmplitudeDataElement DataElement { get; }

        void EnableUnit(AntennaAmplitudeUnit unit, bool value);

        bool IsUnitEnabled(AntennaAmplitudeUnit unit);

        void SetEnabledUnits(params AntennaAmplitudeUnit[] units);

        double Reference { get; set; }

        void SetValue(AntennaAmplitudeUnit unit, double value);

        double GetValue(AntennaAmplitudeUnit unit);
    }
}
