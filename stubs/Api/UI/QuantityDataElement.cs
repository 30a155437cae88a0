// Stand-in for the missing host framework (Keysight.Ccl): numeric elements with a unit.
using System;
using Keysight.Ccl.Api.UnitConversions;

namespace Keysight.Ccl.Api.UI
{
    /// <summary>
    /// A double held in an internal unit. Conversions between units of the same enum follow the
    /// SI prefixes of their texts.
    /// </summary>
    public class QuantityDataElement : DoubleDataElement, IScpiQuantity<double>
    {
        private Enum _InternalUnit;

        public QuantityDataElement(double defaultValue, Enum internalUnit, Accuracy accuracy, bool nanAllowed, NumericConstraint minConstraint, NumericConstraint maxConstraint)
            : base(defaultValue, accuracy, nanAllowed, minConstraint, maxConstraint)
        {
            if (internalUnit == null)
                throw new ArgumentNullException("internalUnit");
            _InternalUnit = internalUnit;
        }

        public Enum InternalUnit
        {
            get { return _InternalUnit; }
        }

        /// <summary>Switches the internal unit, also to a unit of another enum; the number is kept.</summary>
        public void SetInternalUnit(Enum unit)
        {
            if (unit == null)
                throw new ArgumentNullException("unit");
            _InternalUnit = unit;
        }

        /// <summary>Converts a value in the internal unit into the target unit.</summary>
        public virtual double ConvertTo(double value, Enum targetUnit)
        {
            Enum unit = ValidateUnit(targetUnit, InternalUnit.GetType());
            return value * UnitInfo.Scale(InternalUnit) / UnitInfo.Scale(unit);
        }

        /// <summary>Converts a value in the source unit into the internal unit.</summary>
        public virtual double ConvertFrom(double value, Enum sourceUnit)
        {
            Enum unit = ValidateUnit(sourceUnit, InternalUnit.GetType());
            return value * UnitInfo.Scale(unit) / UnitInfo.Scale(InternalUnit);
        }

        public virtual IAccuracy GetAccuracy(Enum targetUnit)
        {
            ValidateUnit(targetUnit, InternalUnit.GetType());
            return Accuracy;
        }

        /// <summary>Null when the references a unit needs are there, else the reason they are not.</summary>
        protected internal virtual string CheckReferences(Enum unit)
        {
            return null;
        }

        /// <summary>Refuses a unit whose references are missing.</summary>
        protected internal void ValidateReferences(Enum unit)
        {
            string message = CheckReferences(unit);
            if (message != null)
                throw new InstrumentException(ScpiStatusNumber.ExecClrTabError, null, message);
        }

        /// <summary>Gives the unit back when it is of the expected enum, else throws.</summary>
        protected Enum ValidateUnit(Enum unit, Type unitType)
        {
            if (unit == null)
                throw new ArgumentNullException("unit");
            if (unit.GetType() != unitType)
                throw new ArgumentException(string.Format("The unit '{0}' is not a {1}.", unit, unitType.Name));
            return unit;
        }
    }

    /// <summary>A quantity whose internal unit is the first value of a unit enum.</summary>
    public class FixedUnitDataElement : QuantityDataElement
    {
        public FixedUnitDataElement(double defaultValue, Type unitType, Accuracy accuracy, bool nanAllowed, NumericConstraint minConstraint, NumericConstraint maxConstraint)
            : base(defaultValue, (Enum)Enum.GetValues(unitType).GetValue(0), accuracy, nanAllowed, minConstraint, maxConstraint)
        {
        }

        public FixedUnitDataElement(double defaultValue, Type unitType, Accuracy accuracy)
            : this(defaultValue, unitType, accuracy, false, double.NegativeInfinity, double.PositiveInfinity)
        {
        }
    }

    /// <summary>A frequency in hertz.</summary>
    public class FrequencyDataElement : FixedUnitDataElement
    {
        public FrequencyDataElement(double defaultValue, Accuracy accuracy, bool nanAllowed, NumericConstraint minConstraint, NumericConstraint maxConstraint)
            : base(defaultValue, typeof(FrequencyUnit), accuracy, nanAllowed, minConstraint, maxConstraint)
        {
        }

        public FrequencyDataElement(double defaultValue, Accuracy accuracy)
            : this(defaultValue, accuracy, false, double.NegativeInfinity, double.PositiveInfinity)
        {
        }
    }

    /// <summary>An impedance in ohms.</summary>
    public class ImpedanceDataElement : FixedUnitDataElement
    {
        public ImpedanceDataElement(double defaultValue, Accuracy accuracy, bool nanAllowed, NumericConstraint minConstraint, NumericConstraint maxConstraint)
            : base(defaultValue, typeof(ImpedanceUnit), accuracy, nanAllowed, minConstraint, maxConstraint)
        {
        }
    }

    /// <summary>A time in seconds.</summary>
    public class TimeDataElement : QuantityDataElement
    {
        public TimeDataElement(double defaultValue, Accuracy accuracy, bool nanAllowed, NumericConstraint minConstraint, NumericConstraint maxConstraint)
            : base(defaultValue, TimeUnit.Second, accuracy, nanAllowed, minConstraint, maxConstraint)
        {
        }
    }

    /// <summary>
    /// An amplitude. Units of any enum are read by number as DbmUnit values; conversions go
    /// through dBm, with the impedance for voltage and current units and the reference for dB.
    /// </summary>
    public class DbmDataElement : QuantityDataElement
    {
        public DbmDataElement(double defaultValue, Enum internalUnit, Accuracy accuracy, bool nanAllowed, NumericConstraint minConstraint, NumericConstraint maxConstraint, ImpedanceDataElement impedance, DbmDataElement reference)
            : base(defaultValue, internalUnit, accuracy, nanAllowed, minConstraint, maxConstraint)
        {
            Impedance = impedance;
            Reference = reference;
        }

        public DbmDataElement(double defaultValue, Accuracy accuracy, ImpedanceDataElement impedance, DbmDataElement reference)
            : this(defaultValue, DbmUnit.DecibelMilliwatt, accuracy, false, double.NegativeInfinity, double.PositiveInfinity, impedance, reference)
        {
        }

        public ImpedanceDataElement Impedance { get; private set; }

        public DbmDataElement Reference { get; private set; }

        public override double ConvertTo(double value, Enum targetUnit)
        {
            return FromDbm(ToDbm(value, InternalUnit), targetUnit);
        }

        public override double ConvertFrom(double value, Enum sourceUnit)
        {
            return FromDbm(ToDbm(value, sourceUnit), InternalUnit);
        }

        public override IAccuracy GetAccuracy(Enum targetUnit)
        {
            AsDbmUnit(targetUnit);
            return Accuracy;
        }

        protected internal override string CheckReferences(Enum unit)
        {
            switch (AsDbmUnit(unit))
            {
                case DbmUnit.Volt:
                case DbmUnit.Ampere:
                case DbmUnit.DecibelMillivolt:
                case DbmUnit.DecibelMicrovolt:
                case DbmUnit.DecibelMilliampere:
                case DbmUnit.DecibelMicroampere:
                    return Impedance == null ? string.Format("The unit {0} needs an impedance.", UnitInfo.GuiName(unit)) : null;
                case DbmUnit.Decibel:
                    return Reference == null ? "The unit dB needs a reference." : null;
                default:
                    return null;
            }
        }

        private double ImpedanceOhm
        {
            get { return (double)Impedance.UnlockedValue; }
        }

        private double ToDbm(double value, Enum unit)
        {
            ValidateReferences(unit);
            switch (AsDbmUnit(unit))
            {
                case DbmUnit.Decibel: return value + (double)Reference.UnlockedValue;
                case DbmUnit.Watt: return ConvertAmplitudeAndPower.WattToDbm(value);
                case DbmUnit.Volt: return ConvertAmplitudeAndPower.VrmsToDbm(value, ImpedanceOhm);
                case DbmUnit.Ampere: return ConvertAmplitudeAndPower.AmpereToDbm(value, ImpedanceOhm);
                case DbmUnit.DecibelMillivolt: return ConvertAmplitudeAndPower.DbmvToDbm(value, ImpedanceOhm);
                case DbmUnit.DecibelMicrovolt: return ConvertAmplitudeAndPower.DbuvToDbm(value, ImpedanceOhm);
                case DbmUnit.DecibelMilliampere: return ConvertAmplitudeAndPower.DbmaToDbm(value, ImpedanceOhm);
                case DbmUnit.DecibelMicroampere: return ConvertAmplitudeAndPower.DbuaToDbm(value, ImpedanceOhm);
                case DbmUnit.DecibelMicrowatt: return value - 30;
                case DbmUnit.DecibelPicowatt: return ConvertAmplitudeAndPower.DbpwToDbm(value);
                default: return value;
            }
        }

        private double FromDbm(double dbm, Enum unit)
        {
            ValidateReferences(unit);
            switch (AsDbmUnit(unit))
            {
                case DbmUnit.Decibel: return dbm - (double)Reference.UnlockedValue;
                case DbmUnit.Watt: return ConvertAmplitudeAndPower.DbmToWatt(dbm);
                case DbmUnit.Volt: return ConvertAmplitudeAndPower.DbmToVrms(dbm, ImpedanceOhm);
                case DbmUnit.Ampere: return ConvertAmplitudeAndPower.DbmToAmpere(dbm, ImpedanceOhm);
                case DbmUnit.DecibelMillivolt: return ConvertAmplitudeAndPower.DbmToDbmv(dbm, ImpedanceOhm);
                case DbmUnit.DecibelMicrovolt: return ConvertAmplitudeAndPower.DbmToDbuv(dbm, ImpedanceOhm);
                case DbmUnit.DecibelMilliampere: return ConvertAmplitudeAndPower.DbmToDbma(dbm, ImpedanceOhm);
                case DbmUnit.DecibelMicroampere: return ConvertAmplitudeAndPower.DbmToDbua(dbm, ImpedanceOhm);
                case DbmUnit.DecibelMicrowatt: return dbm + 30;
                case DbmUnit.DecibelPicowatt: return ConvertAmplitudeAndPower.DbmToDbpw(dbm);
                default: return dbm;
            }
        }

        private static DbmUnit AsDbmUnit(Enum unit)
        {
            if (unit == null)
                throw new ArgumentNullException("unit");
            int number = Convert.ToInt32(unit);
            if (!Enum.IsDefined(typeof(DbmUnit), number))
                throw new ArgumentException(string.Format("The unit '{0}' has no amplitude conversion.", unit));
            return (DbmUnit)number;
        }
    }
}
