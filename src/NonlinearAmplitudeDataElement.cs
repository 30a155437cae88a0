/*
 * Holds an amplitude internally in dBm and adapts the antenna amplitude units to the dBm
 * conversions of its base. Antenna, field-strength and per-MHz units are mapped onto the DbmUnit
 * they share, both when references are checked and when a value is converted out, so the two
 * mappings stay in step. This class overrides only the outward ConvertTo.
 */
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{
    public class NonlinearAmplitudeDataElement : AmplitudeDataElementBase
    {
        /// <summary>
        /// Passing DecibelMilliwatt as the base's internal unit means stored values, and the input
        /// to ConvertTo, are in dBm.
        /// </summary>
        public NonlinearAmplitudeDataElement(double defaultValue, Accuracy accuracy, bool nanAllowed,
            NumericConstraint minConstraint, NumericConstraint maxConstraint, ImpedanceDataElement impedance,
            DbmDataElement reference) :
            base(defaultValue, AntennaAmplitudeUnit.DecibelMilliwatt, accuracy, nanAllowed, minConstraint, maxConstraint,
                impedance, reference)
        {
        }

        /// <summary>
        /// Casts a general enum to AntennaAmplitudeUnit, throwing an ArgumentException with the
        /// value and parameter name when the value is of another enum type.
        /// </summary>
        private AntennaAmplitudeUnit Downcast(System.Enum unit, string paramName)
        {
            if (!(unit is AntennaAmplitudeUnit))
            {
                System.String message = System.String.Format(System.Globalization.CultureInfo.CurrentCulture,
                    "The enum value '{0}' is not a member of type AntennaAmplitudeUnit", unit);
                throw new System.ArgumentException(message, paramName);
            }
            return ((AntennaAmplitudeUnit)unit);
        }


        /// <summary>
        /// Uses the same mapping as the volt-based amplitude element; for example,
        /// DecibelMicrovoltPerMeterPerMHz is checked as DecibelMicrovolt and DecibelPicowattPerMHz
        /// as DecibelPicowatt.
        /// </summary>
        protected override string CheckReferences(System.Enum unit)
        {
            switch ((AntennaAmplitudeUnit)unit)
            {
                case AntennaAmplitudeUnit.DecibelGauss:
                case AntennaAmplitudeUnit.DecibelGaussPerMHz:
                case AntennaAmplitudeUnit.DecibelMicroampereNoConvert:
                case AntennaAmplitudeUnit.DecibelMicroampereNoConvertPerMHz:
                case AntennaAmplitudeUnit.DecibelMicroamperePerMeter:
                case AntennaAmplitudeUnit.DecibelMicroamperePerMeterPerMHz:
                case AntennaAmplitudeUnit.DecibelMicrovoltPerMeter:
                case AntennaAmplitudeUnit.DecibelMicrovoltPerMeterPerMHz:
                case AntennaAmplitudeUnit.DecibelMicrovoltPerMHz:
                case AntennaAmplitudeUnit.DecibelPicotesla:
                case AntennaAmplitudeUnit.DecibelPicoteslaPerMHz:
                    return base.CheckReferences(DbmUnit.DecibelMicrovolt);
                case AntennaAmplitudeUnit.DecibelMilliamperePerMHz:
                    return base.CheckReferences(DbmUnit.DecibelMilliampere);
                case AntennaAmplitudeUnit.DecibelMicroamperePerMHz:
                    return base.CheckReferences(DbmUnit.DecibelMicroampere);
                case AntennaAmplitudeUnit.DecibelMillivoltPerMHz:
                    return base.CheckReferences(DbmUnit.DecibelMillivolt);
                case AntennaAmplitudeUnit.DecibelPicowattPerMHz:
                    return base.CheckReferences(DbmUnit.DecibelPicowatt);
                // Units without a case here, including DecibelMicrovolt and Watt, are
                // reinterpreted as DbmUnit, which depends on the numeric values lining up in both
                // enums.
                default:
                    return base.CheckReferences((DbmUnit)unit);
            }
        }

        /// <summary>
        /// Validates the target against AntennaAmplitudeUnit, then hands the stored dBm value to
        /// the base along with the DbmUnit that matches the requested unit.
        /// </summary>
        public override double ConvertTo(double value, System.Enum targetUnit)
        {
            AntennaAmplitudeUnit unit = (AntennaAmplitudeUnit)ValidateUnit(targetUnit, typeof(AntennaAmplitudeUnit));
            switch (unit)
            {
                // Field-strength, magnetic and antenna-current units all get the plain dBµV
                // figure, so a stored value converts to the same number for DecibelGauss as for
                // DecibelMicrovolt.
                case AntennaAmplitudeUnit.DecibelGauss:
                case AntennaAmplitudeUnit.DecibelGaussPerMHz:
                case AntennaAmplitudeUnit.DecibelMicrovoltPerMeter:
                case AntennaAmplitudeUnit.DecibelMicrovoltPerMeterPerMHz:
                case AntennaAmplitudeUnit.DecibelMicrovoltPerMHz:
                case AntennaAmplitudeUnit.DecibelMicroamperePerMeter:
                case AntennaAmplitudeUnit.DecibelMicroamperePerMeterPerMHz:
                case AntennaAmplitudeUnit.DecibelMicroampereNoConvert:
                case AntennaAmplitudeUnit.DecibelMicroampereNoConvertPerMHz:
                case AntennaAmplitudeUnit.DecibelPicotesla:
                case AntennaAmplitudeUnit.DecibelPicoteslaPerMHz:
                    return base.ConvertTo(value, DbmUnit.DecibelMicrovolt);
                // Per-MHz units reuse their base unit's conversion unchanged; for example,
                // DecibelMilliamperePerMHz gives the DecibelMilliampere number.
                case AntennaAmplitudeUnit.DecibelMilliamperePerMHz:
                    return base.ConvertTo(value, DbmUnit.DecibelMilliampere);
                case AntennaAmplitudeUnit.DecibelMicroamperePerMHz:
                    return base.ConvertTo(value, DbmUnit.DecibelMicroampere);
                case AntennaAmplitudeUnit.DecibelMillivoltPerMHz:
                    return base.ConvertTo(value, DbmUnit.DecibelMillivolt);
                case AntennaAmplitudeUnit.DecibelPicowattPerMHz:
                    return base.ConvertTo(value, DbmUnit.DecibelPicowatt);
                // DecibelMicrovolt itself has no case above, so it reaches the base through this
                // reinterpreting cast.
                default:
                    return base.ConvertTo(value, (DbmUnit)targetUnit);
            }
        }
    }
}
