/*
 * Stores a marker's Y value in dBm and converts it to other marker units. Each antenna,
 * field-strength and per-MHz unit is mapped onto the DbmUnit whose conversion it shares, and the
 * dBm base class does the work. Delta needs no reference check and is returned unchanged.
 * CheckReferences and ConvertTo use the same mapping, so a unit's reference check matches the
 * conversion it gets.
 */
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{
    public class MarkerYDataElement : DbmDataElement
    {
        /// <summary>
        /// The base receives MarkerYUnit.DecibelMilliwatt as the internal unit, so stored marker
        /// values are in dBm.
        /// </summary>
        public MarkerYDataElement(double defaultValue, Accuracy accuracy, bool nanAllowed,
            NumericConstraint minConstraint, NumericConstraint maxConstraint, ImpedanceDataElement impedance,
            DbmDataElement reference)
            : base(defaultValue, MarkerYUnit.DecibelMilliwatt, accuracy, nanAllowed, minConstraint, maxConstraint,
                impedance, reference)
        {
        }

        /// <summary>
        /// Guards the cast to MarkerYUnit with an ArgumentException that names the parameter and
        /// the rejected value.
        /// </summary>
        private MarkerYUnit Downcast(System.Enum unit, string paramName)
        {
            if (!(unit is MarkerYUnit))
            {
                System.String message = System.String.Format(System.Globalization.CultureInfo.CurrentCulture,
                    "The enum value '{0}' is not a member of type MarkerYUnit", unit);
                throw new System.ArgumentException(message, paramName);
            }
            return ((MarkerYUnit)unit);
        }

        protected override string CheckReferences(System.Enum unit)
        {
            switch ((MarkerYUnit)unit)
            {
                // Returning null here means the base reference check is never called for Delta.
                case MarkerYUnit.Delta:
                    return null;
                case MarkerYUnit.DecibelGauss:
                case MarkerYUnit.DecibelGaussPerMHz:
                case MarkerYUnit.DecibelMicroampereNoConvert:
                case MarkerYUnit.DecibelMicroampereNoConvertPerMHz:
                case MarkerYUnit.DecibelMicroamperePerMeter:
                case MarkerYUnit.DecibelMicroamperePerMeterPerMHz:
                case MarkerYUnit.DecibelMicrovoltPerMeter:
                case MarkerYUnit.DecibelMicrovoltPerMeterPerMHz:
                case MarkerYUnit.DecibelMicrovoltPerMHz:
                case MarkerYUnit.DecibelPicotesla:
                case MarkerYUnit.DecibelPicoteslaPerMHz:
                    return base.CheckReferences(DbmUnit.DecibelMicrovolt);
                case MarkerYUnit.DecibelMilliamperePerMHz:
                    return base.CheckReferences(DbmUnit.DecibelMilliampere);
                case MarkerYUnit.DecibelMicroamperePerMHz:
                    return base.CheckReferences(DbmUnit.DecibelMicroampere);
                case MarkerYUnit.DecibelMillivoltPerMHz:
                    return base.CheckReferences(DbmUnit.DecibelMillivolt);
                case MarkerYUnit.DecibelPicowattPerMHz:
                    return base.CheckReferences(DbmUnit.DecibelPicowatt);
                // Remaining units are handed to the base reinterpreted as DbmUnit, which relies on
                // the two enums sharing that unit's numeric value.
                default:
                    return base.CheckReferences((DbmUnit)unit);
            }
        }

        /// <summary>
        /// Validates the target against MarkerYUnit, then converts the stored dBm value through the
        /// base using the mapped DbmUnit.
        /// </summary>
        public override double ConvertTo(double value, System.Enum targetUnit)
        {
            MarkerYUnit u = (MarkerYUnit)ValidateUnit(targetUnit, typeof(MarkerYUnit));
            switch (u)
            {
                // Delta returns the stored value unchanged, whatever the impedance or reference;
                // for example, 3.0 stays 3.0.
                case MarkerYUnit.Delta:
                    return value;
                // These units are produced as the dBµV figure with no further factor, so a stored
                // value converts to the same number for DecibelPicotesla as for DecibelMicrovolt.
                case MarkerYUnit.DecibelGauss:
                case MarkerYUnit.DecibelGaussPerMHz:
                case MarkerYUnit.DecibelMicrovoltPerMeter:
                case MarkerYUnit.DecibelMicrovoltPerMeterPerMHz:
                case MarkerYUnit.DecibelMicrovoltPerMHz:
                case MarkerYUnit.DecibelMicroamperePerMeter:
                case MarkerYUnit.DecibelMicroamperePerMeterPerMHz:
                case MarkerYUnit.DecibelMicroampereNoConvert:
                case MarkerYUnit.DecibelMicroampereNoConvertPerMHz:
                case MarkerYUnit.DecibelPicotesla:
                case MarkerYUnit.DecibelPicoteslaPerMHz:
                    return base.ConvertTo(value, DbmUnit.DecibelMicrovolt);
                // Each per-MHz unit converts exactly like its base unit; the per-MHz label does
                // not change the number.
                case MarkerYUnit.DecibelMilliamperePerMHz:
                    return base.ConvertTo(value, DbmUnit.DecibelMilliampere);
                case MarkerYUnit.DecibelMicroamperePerMHz:
                    return base.ConvertTo(value, DbmUnit.DecibelMicroampere);
                case MarkerYUnit.DecibelMillivoltPerMHz:
                    return base.ConvertTo(value, DbmUnit.DecibelMillivolt);
                case MarkerYUnit.DecibelPicowattPerMHz:
                    return base.ConvertTo(value, DbmUnit.DecibelPicowatt);
                default:
                    return base.ConvertTo(value, (DbmUnit)targetUnit);
            }
        }
    }
}
