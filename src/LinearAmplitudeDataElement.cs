/*
 * Holds an amplitude internally in volts and converts between volts and each supported antenna
 * amplitude unit. It uses the linked impedance element for power and current units and the
 * reference element for plain decibels. ConvertFrom turns an entered value into volts and
 * ConvertTo turns stored volts back out; each branch of one mirrors a branch of the other with the
 * inverse-named call. Most branches first call ValidateReferences, which goes through the
 * CheckReferences override here. Impedance and Reference are read fresh through the unlocked-value
 * hook on every conversion.
 */
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Hooks;
using UnitConversions = Keysight.Ccl.Api.UnitConversions;

namespace Keysight.SA.Data
{
    public class LinearAmplitudeDataElement : AmplitudeDataElementBase
    {
        /// <summary>
        /// The base is given Volt as its internal unit, so the stored value, the result of
        /// ConvertFrom and the input of ConvertTo are all in volts.
        /// </summary>
        public LinearAmplitudeDataElement(double defaultValue, Accuracy accuracy, bool nanAllowed, 
            NumericConstraint minConstraint, NumericConstraint maxConstraint, ImpedanceDataElement impedance,
            DbmDataElement reference) :
            base(defaultValue, AntennaAmplitudeUnit.Volt, accuracy, nanAllowed, minConstraint, maxConstraint, impedance,
                reference)
        {
        }

        /// <summary>
        /// Checks the runtime enum type before casting, so a unit of another enum type produces an
        /// ArgumentException naming the parameter and the rejected value.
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
        /// Maps each antenna, field-strength and per-MHz unit onto the decibel unit whose reference
        /// requirements it shares, then lets the base check that unit; for example
        /// DecibelPicoteslaPerMHz is checked as DecibelMicrovolt and DecibelMilliamperePerMHz as
        /// DecibelMilliampere.
        /// </summary>
        protected override string CheckReferences(System.Enum unit)
        {
            switch ((AntennaAmplitudeUnit)unit)
            {
                // All of these units are converted as dBµV values in ConvertFrom and ConvertTo, so
                // they are checked as DecibelMicrovolt.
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
                // Every remaining unit is passed to the base reinterpreted as a DbmUnit, which
                // depends on the two enums sharing that unit's numeric value.
                default:
                    return base.CheckReferences((DbmUnit)unit);
            }
        }


        /// <summary>
        /// Converts a value given in sourceUnit into volts. It rejects a null unit, lets CheckUnit
        /// vet the unit, confirms the enum type and then picks a formula by unit.
        /// </summary>
        public override double ConvertFrom(double value, System.Enum sourceUnit)
        {
            // Checked first because the unboxing cast on the next line would otherwise fail on
            // null with a less specific exception.
            if (sourceUnit == null)
            {
                throw new System.ArgumentNullException("sourceUnit");
            }
            CheckUnit((AntennaAmplitudeUnit)sourceUnit);

            AntennaAmplitudeUnit u = Downcast(sourceUnit, "sourceUnit");
            switch (u)
            {
                // These units carry no extra factor here: the number is taken as dBµV, so 40 in
                // DecibelGaussPerMHz yields the same volts as 40 in DecibelMicrovolt.
                case AntennaAmplitudeUnit.DecibelGauss:
                case AntennaAmplitudeUnit.DecibelGaussPerMHz:
                case AntennaAmplitudeUnit.DecibelMicrovolt:
                case AntennaAmplitudeUnit.DecibelMicrovoltPerMeter:
                case AntennaAmplitudeUnit.DecibelMicrovoltPerMeterPerMHz:
                case AntennaAmplitudeUnit.DecibelMicrovoltPerMHz:
                case AntennaAmplitudeUnit.DecibelMicroamperePerMeter:
                case AntennaAmplitudeUnit.DecibelMicroamperePerMeterPerMHz:
                case AntennaAmplitudeUnit.DecibelMicroampereNoConvert:
                case AntennaAmplitudeUnit.DecibelMicroampereNoConvertPerMHz:
                case AntennaAmplitudeUnit.DecibelPicotesla:
                case AntennaAmplitudeUnit.DecibelPicoteslaPerMHz:
                    // Reference validation precedes every conversion except DecibelMilliwatt and
                    // Volt, which skip it in both directions.
                    ValidateReferences(u);
                    return ConvertLinearAmplitude.DbuvToVolt(value);
                // dBm goes straight through the shared UnitConversions helper at the current
                // impedance, with no reference check.
                case AntennaAmplitudeUnit.DecibelMilliwatt:
                    return UnitConversions.ConvertAmplitudeAndPower.DbmToVrms(value, (double)HookSADataElement.HookGetUnlockedValue(Impedance));
                // Picowatt units take two steps: the dBpW value is first turned into dBm, then
                // into rms volts at the current impedance; ConvertTo runs the same two steps in
                // reverse order.
                case AntennaAmplitudeUnit.DecibelPicowatt:
                case AntennaAmplitudeUnit.DecibelPicowattPerMHz:
                    ValidateReferences(u);
                    return UnitConversions.ConvertAmplitudeAndPower.DbmToVrms(UnitConversions.ConvertAmplitudeAndPower.DbpwToDbm(value),
                        (double)HookSADataElement.HookGetUnlockedValue(Impedance));
                // Decibel is the only case that reads Reference, so changing the reference element
                // alters only Decibel results.
                case AntennaAmplitudeUnit.Decibel:
                    ValidateReferences(u);
                    return ConvertLinearAmplitude.DbToVolt(value, (double)HookSADataElement.HookGetUnlockedValue(Impedance),
                        (double)HookSADataElement.HookGetUnlockedValue(Reference));
                // Volt is the internal unit, so the value passes through unchanged; for example,
                // 0.5 stays 0.5.
                case AntennaAmplitudeUnit.Volt:
                    return value;
                // Watt, Ampere, dBmA and dBµA all take the current impedance, so changing the
                // impedance element changes their converted results.
                case AntennaAmplitudeUnit.Watt:
                    ValidateReferences(u);
                    return ConvertLinearAmplitude.WattToVolt(value, (double)HookSADataElement.HookGetUnlockedValue(Impedance));
                case AntennaAmplitudeUnit.Ampere:
                    ValidateReferences(u);
                    return ConvertLinearAmplitude.AmpereToVolt(value, (double)HookSADataElement.HookGetUnlockedValue(Impedance));
                case AntennaAmplitudeUnit.DecibelMillivolt:
                case AntennaAmplitudeUnit.DecibelMillivoltPerMHz:
                    ValidateReferences(u);
                    return ConvertLinearAmplitude.DbmvToVolt(value);
                case AntennaAmplitudeUnit.DecibelMilliampere:
                case AntennaAmplitudeUnit.DecibelMilliamperePerMHz:
                    ValidateReferences(u);
                    return ConvertLinearAmplitude.DbmaToVolt(value, (double)HookSADataElement.HookGetUnlockedValue(Impedance));
                case AntennaAmplitudeUnit.DecibelMicroampere:
                case AntennaAmplitudeUnit.DecibelMicroamperePerMHz:
                    ValidateReferences(u);
                    return ConvertLinearAmplitude.DbuaToVolt(value, (double)HookSADataElement.HookGetUnlockedValue(Impedance));
                // A unit with no branch throws NotImplementedException carrying the unit's name,
                // even if CheckUnit accepted it, so a new unit needs a case here and a matching
                // one in ConvertTo.
                default:
                    throw new System.NotImplementedException(sourceUnit.ToString());
            }
        }

        /// <summary>
        /// Converts a stored volt value into targetUnit. It validates the enum type through the
        /// base ValidateUnit before CheckUnit, and its switch covers the same units as ConvertFrom
        /// using the inverse calls.
        /// </summary>
        public override double ConvertTo(double value, System.Enum targetUnit)
        {
            AntennaAmplitudeUnit unit = (AntennaAmplitudeUnit)ValidateUnit(targetUnit, typeof(AntennaAmplitudeUnit));

            CheckUnit((AntennaAmplitudeUnit)targetUnit);
            switch (unit)
            {
                case AntennaAmplitudeUnit.DecibelGauss:
                case AntennaAmplitudeUnit.DecibelGaussPerMHz:
                case AntennaAmplitudeUnit.DecibelMicrovolt:
                case AntennaAmplitudeUnit.DecibelMicrovoltPerMeter:
                case AntennaAmplitudeUnit.DecibelMicrovoltPerMeterPerMHz:
                case AntennaAmplitudeUnit.DecibelMicrovoltPerMHz:
                case AntennaAmplitudeUnit.DecibelMicroamperePerMeter:
                case AntennaAmplitudeUnit.DecibelMicroamperePerMeterPerMHz:
                case AntennaAmplitudeUnit.DecibelMicroampereNoConvert:
                case AntennaAmplitudeUnit.DecibelMicroampereNoConvertPerMHz:
                case AntennaAmplitudeUnit.DecibelPicotesla:
                case AntennaAmplitudeUnit.DecibelPicoteslaPerMHz:
                    ValidateReferences(unit);
                    return ConvertLinearAmplitude.VoltToDbuv(value);
                case AntennaAmplitudeUnit.DecibelMilliwatt:
                    return UnitConversions.ConvertAmplitudeAndPower.VrmsToDbm(value, (double)HookSADataElement.HookGetUnlockedValue(Impedance));
                case AntennaAmplitudeUnit.Decibel:
                    ValidateReferences(unit);
                    return ConvertLinearAmplitude.VoltToDb(value, (double)HookSADataElement.HookGetUnlockedValue(Impedance),
                        (double)HookSADataElement.HookGetUnlockedValue(Reference));
                case AntennaAmplitudeUnit.Volt:
                    return value;
                case AntennaAmplitudeUnit.Watt:
                    ValidateReferences(unit);
                    return ConvertLinearAmplitude.VoltToWatt(value, (double)HookSADataElement.HookGetUnlockedValue(Impedance));
                case AntennaAmplitudeUnit.Ampere:
                    ValidateReferences(unit);
                    return ConvertLinearAmplitude.VoltToAmpere(value, (double)HookSADataElement.HookGetUnlockedValue(Impedance));
                case AntennaAmplitudeUnit.DecibelMillivolt:
                case AntennaAmplitudeUnit.DecibelMillivoltPerMHz:
                    ValidateReferences(unit);
                    return ConvertLinearAmplitude.VoltToDbmv(value);
                case AntennaAmplitudeUnit.DecibelMilliampere:
                case AntennaAmplitudeUnit.DecibelMilliamperePerMHz:
                    ValidateReferences(unit);
                    return ConvertLinearAmplitude.VoltToDbma(value, (double)HookSADataElement.HookGetUnlockedValue(Impedance));
                case AntennaAmplitudeUnit.DecibelMicroampere:
                case AntennaAmplitudeUnit.DecibelMicroamperePerMHz:
                    ValidateReferences(unit);
                    return ConvertLinearAmplitude.VoltToDbua(value, (double)HookSADataElement.HookGetUnlockedValue(Impedance));
                // This reverses the picowatt path in ConvertFrom: volts become dBm at the current
                // impedance, and that dBm value is then expressed in dBpW.
                case AntennaAmplitudeUnit.DecibelPicowatt:
                case AntennaAmplitudeUnit.DecibelPicowattPerMHz:
                    ValidateReferences(unit);
                    return UnitConversions.ConvertAmplitudeAndPower.DbmToDbpw(UnitConversions.ConvertAmplitudeAndPower.VrmsToDbm(value,
                        (double)HookSADataElement.HookGetUnlockedValue(Impedance)));
                default:
                    throw new System.NotImplementedException(targetUnit.ToString());
            }
        }

        /// <summary>
        /// Returns the element's configured accuracy for every target unit once the unit passes
        /// validation against the internal unit's enum type.
        /// </summary>
        public override IAccuracy GetAccuracy(System.Enum targetUnit)
        {
            System.Enum u = ValidateUnit(targetUnit, InternalUnit.GetType());
            AntennaAmplitudeUnit ptu = (AntennaAmplitudeUnit)u;

            // This class conversion routines do not have uncertenties.
            return base.Accuracy;
        }
    }
}
