/*
 * Stores an amplitude as one number and converts it to and from the antenna amplitude units on
 * request. SetValue and GetValue each first reject dB. For voltage, current and field-strength
 * units they also require a bound impedance parameter. They then convert through the library's dBm
 * conversions, treating Value as dBm. The optional unit parameter, when set, becomes the
 * formatting adapter's external unit and is paired with the quantity in the SCPI parameter;
 * without it the SCPI parameter carries the quantity alone. Enabled units live only on the data
 * element, so EnableUnit, IsUnitEnabled and SetEnabledUnits all read and write that same state.
 */
using System;
using IScpiEnum = Keysight.Ccl.Api.UI.IScpiEnum;
using IScpiQuantity = Keysight.Ccl.Api.UI.IScpiQuantity<double>;
using UnitParameter = Keysight.Ccl.Api.UI.Scpi.UnitParameter;

namespace Keysight.SA.Data {
	public class AmplitudeParameter : AmplitudeParameterBase, IAmplitudeParameter {
		/// <summary>
		/// Null until a unit parameter is assigned; OnCreateScpiParameter reads it at call time to
		/// decide which SCPI parameter shape to build.
		/// </summary>
		private IAmplitudeUnitParameter _AmplitudeUnit = null;

		/// <summary>
		/// Watt is handed to the base as the default format, and dB is then turned off on the new
		/// data element.
		/// </summary>
		public AmplitudeParameter() : base(new SAAmplitudeDataElement(), AntennaAmplitudeUnit.Watt) {
			// By default, do not enable decibels.
			this.EnableUnit(AntennaAmplitudeUnit.Decibel, false);
		}

		public override IAmplitudeUnitParameter AmplitudeUnit {
			get {
				return this._AmplitudeUnit;
			}
			// Assigning the same instance does nothing. A new instance, or null, also retargets
			// the formatting adapter's external unit, so formatting takes its unit from that
			// parameter's data element.
			set {
				if (this._AmplitudeUnit != value) {
					this.FormattingUIAdapter.ExternalUnitDataElement = (value == null) ? null : value.DataElement;
					this._AmplitudeUnit = value;
				}
			}
		}

		protected override Keysight.Ccl.Api.UI.Scpi.ScpiParameter OnCreateScpiParameter() {
			Keysight.Ccl.Api.UI.Scpi.QuantityParameter param;
			// The SCPI parameter reflects whichever unit parameter is present when this runs; a
			// later change to AmplitudeUnit does not rebuild it here.
			if (this._AmplitudeUnit == null) {
				param = new Keysight.Ccl.Api.UI.Scpi.QuantityParameter((IScpiQuantity)this.DataElement.InnerDataElement);
			}
			else {
				// The unit parameter's inner data element is cast to IScpiEnum and passed together
				// with the quantity, so the number and its unit form one SCPI parameter.
				param = new Keysight.Ccl.Api.UI.Scpi.QuantityParameter((IScpiQuantity)this.DataElement.InnerDataElement, (IScpiEnum)this._AmplitudeUnit.DataElement.InnerDataElement, false);
			}
			param.DefaultEnabled = true;
			return param;
		}

		/// <summary>
		/// Gets the data element that is the subject of this parameter.
		/// </summary>
		public new SAAmplitudeDataElement DataElement {
			// The cast holds because the constructor hands the base an SAAmplitudeDataElement.
			get {
				return (SAAmplitudeDataElement)base.DataElement;
			}
		}

		/// <summary>
		/// Enables or disables the specified unit.
		/// </summary>
		/// <param name="unit">the unit to enable or disable</param>
		/// <param name="value">set to true to enable, false to disable</param>
		public void EnableUnit(AntennaAmplitudeUnit unit, bool value) {
			// This parameter keeps no copy of the enabled set; the data element is the single
			// place it is recorded.
			this.DataElement.EnableUnit(unit, value);
		}

		/// <summary>
		/// Checks if the specified unit is enabled.
		/// </summary>
		public bool IsUnitEnabled(AntennaAmplitudeUnit unit) {
			return this.DataElement.IsUnitEnabled(unit);
		}

		/// <summary>
		/// Enables the selected units, and disables all other units.
		/// </summary>
		/// <param name="units">The units to enable.</param>
		public void SetEnabledUnits(params AntennaAmplitudeUnit[] units) {
			// Every enum value is visited, so a unit missing from units is disabled. An empty call
			// disables all of them, and duplicates change nothing. Array.IndexOf throws
			// ArgumentNullException if units itself is null.
			foreach (AntennaAmplitudeUnit unit in Enum.GetValues(typeof(AntennaAmplitudeUnit))) {
				bool shouldEnable = Array.IndexOf(units, unit) != -1;
				this.EnableUnit(unit, shouldEnable);
			}
		}

		public override AntennaAmplitudeUnit InternalUnit {
			get {
				return this.DataElement.InternalUnit;
			}
			set {
				// The parsing adapter's unit is set right after the data element's, so text parsed
				// afterwards is read in the same unit the value is held in.
				this.DataElement.InternalUnit = value;
				this.ParsingUIAdapter.Unit = value;
			}
		}

		public double Reference {
			get {
				return this.DataElement.Reference;
			}
			set {
				this.DataElement.Reference = value;
			}
		}

		public void SetValue(AntennaAmplitudeUnit unit, double value) {
			// Validation comes before any conversion. Units that need an impedance fail with
			// InvalidOperationException before Impedance.Value is ever read, and dB is never
			// accepted. Power units such as Watt, dBm, dBµW and dBpW need no impedance.
			switch (unit) {
				case AntennaAmplitudeUnit.Volt:
				case AntennaAmplitudeUnit.Ampere:
				case AntennaAmplitudeUnit.DecibelMillivolt:
				case AntennaAmplitudeUnit.DecibelMicrovolt:
				case AntennaAmplitudeUnit.DecibelMilliampere:
				case AntennaAmplitudeUnit.DecibelMicroampere:
				case AntennaAmplitudeUnit.DecibelMicrovoltPerMeter:
				case AntennaAmplitudeUnit.DecibelMicroamperePerMeter:
				case AntennaAmplitudeUnit.DecibelPicotesla:
				case AntennaAmplitudeUnit.DecibelGauss:
				case AntennaAmplitudeUnit.DecibelMicroampereNoConvert:
				case AntennaAmplitudeUnit.DecibelMillivoltPerMHz:
				case AntennaAmplitudeUnit.DecibelMilliamperePerMHz:
				case AntennaAmplitudeUnit.DecibelMicrovoltPerMHz:
				case AntennaAmplitudeUnit.DecibelMicroamperePerMHz:
				case AntennaAmplitudeUnit.DecibelMicrovoltPerMeterPerMHz:
				case AntennaAmplitudeUnit.DecibelMicroamperePerMeterPerMHz:
				case AntennaAmplitudeUnit.DecibelPicoteslaPerMHz:
				case AntennaAmplitudeUnit.DecibelGaussPerMHz:
				case AntennaAmplitudeUnit.DecibelMicroampereNoConvertPerMHz:
					if (this.Impedance == null) {
						throw new InvalidOperationException("This parameter is not bound to an impedance parameter.");
					}
					break;
				case AntennaAmplitudeUnit.Decibel:
					throw new NotSupportedException("Decibels is not a supported unit.");
				default:
					break;
			}

			double valueInDbm;
			// Each unit maps to one library conversion into dBm. The per-MHz units share their
			// base unit's conversion, and no bandwidth scaling is applied here.
			switch (unit) {
				case AntennaAmplitudeUnit.Ampere:
					valueInDbm = Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.AmpereToDbm(value, this.Impedance.Value);
					break;
				// This whole group, including the field-strength and microampere-per-meter units,
				// converts through the dBµV formula using the bound impedance.
				case AntennaAmplitudeUnit.DecibelMicrovolt:
				case AntennaAmplitudeUnit.DecibelMicrovoltPerMeter:
				case AntennaAmplitudeUnit.DecibelMicroamperePerMeter:
				case AntennaAmplitudeUnit.DecibelPicotesla:
				case AntennaAmplitudeUnit.DecibelGauss:
				case AntennaAmplitudeUnit.DecibelMicroampereNoConvert:
				case AntennaAmplitudeUnit.DecibelMicrovoltPerMHz:
				case AntennaAmplitudeUnit.DecibelMicrovoltPerMeterPerMHz:
				case AntennaAmplitudeUnit.DecibelMicroamperePerMeterPerMHz:
				case AntennaAmplitudeUnit.DecibelPicoteslaPerMHz:
				case AntennaAmplitudeUnit.DecibelGaussPerMHz:
				case AntennaAmplitudeUnit.DecibelMicroampereNoConvertPerMHz:
					valueInDbm = Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbuvToDbm(value, this.Impedance.Value);
					break;
				case AntennaAmplitudeUnit.DecibelMicroampere:
				case AntennaAmplitudeUnit.DecibelMicroamperePerMHz:
					valueInDbm = Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbuaToDbm(value, this.Impedance.Value);
					break;
				case AntennaAmplitudeUnit.DecibelPicowatt:
				case AntennaAmplitudeUnit.DecibelPicowattPerMHz:
					valueInDbm = Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbpwToDbm(value);
					break;
				case AntennaAmplitudeUnit.DecibelMilliampere:
				case AntennaAmplitudeUnit.DecibelMilliamperePerMHz:
					valueInDbm = Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmaToDbm(value, this.Impedance.Value);
					break;
				case AntennaAmplitudeUnit.DecibelMillivolt:
				case AntennaAmplitudeUnit.DecibelMillivoltPerMHz:
					valueInDbm = Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmvToDbm(value, this.Impedance.Value);
					break;
				case AntennaAmplitudeUnit.DecibelMilliwatt:
					valueInDbm = value;
					break;
				case AntennaAmplitudeUnit.Volt:
					valueInDbm = Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.VrmsToDbm(value, this.Impedance.Value);
					break;
				case AntennaAmplitudeUnit.Watt:
					valueInDbm = Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.WattToDbm(value);
					break;
				case AntennaAmplitudeUnit.DecibelMicrowatt:
					// dBµW is 30 dB above dBm for the same power, so 0 dBµW is stored as -30.
					valueInDbm = value - 30;
					break;
				// Any unit not listed is stored without conversion.
				default:
					valueInDbm = value;
					break;
			}
			// The converted number replaces Value; nothing records which unit the caller supplied.
			this.Value = valueInDbm;
		}

		public double GetValue(AntennaAmplitudeUnit unit) {
			// These are the same checks as in SetValue, so reading in an impedance-based unit with
			// no impedance bound throws instead of returning a number.
			switch (unit) {
				case AntennaAmplitudeUnit.Volt:
				case AntennaAmplitudeUnit.Ampere:
				case AntennaAmplitudeUnit.DecibelMillivolt:
				case AntennaAmplitudeUnit.DecibelMicrovolt:
				case AntennaAmplitudeUnit.DecibelMilliampere:
				case AntennaAmplitudeUnit.DecibelMicroampere:
				case AntennaAmplitudeUnit.DecibelMicrovoltPerMeter:
				case AntennaAmplitudeUnit.DecibelMicroamperePerMeter:
				case AntennaAmplitudeUnit.DecibelPicotesla:
				case AntennaAmplitudeUnit.DecibelGauss:
				case AntennaAmplitudeUnit.DecibelMicroampereNoConvert:
				case AntennaAmplitudeUnit.DecibelMillivoltPerMHz:
				case AntennaAmplitudeUnit.DecibelMilliamperePerMHz:
				case AntennaAmplitudeUnit.DecibelMicrovoltPerMHz:
				case AntennaAmplitudeUnit.DecibelMicroamperePerMHz:
				case AntennaAmplitudeUnit.DecibelMicrovoltPerMeterPerMHz:
				case AntennaAmplitudeUnit.DecibelMicroamperePerMeterPerMHz:
				case AntennaAmplitudeUnit.DecibelPicoteslaPerMHz:
				case AntennaAmplitudeUnit.DecibelGaussPerMHz:
				case AntennaAmplitudeUnit.DecibelMicroampereNoConvertPerMHz:
					if (this.Impedance == null) {
						throw new InvalidOperationException("This parameter is not bound to an impedance parameter.");
					}
					break;
				case AntennaAmplitudeUnit.Decibel:
					throw new NotSupportedException("Decibels is not a supported unit.");
				default:
					break;
			}

			double valueInUnit;
			double valueInDbm = this.Value;
			// This mirrors SetValue's grouping: each unit reads Value back through the matching
			// dBm-to-unit conversion, with per-MHz units again sharing their base unit's formula.
			switch (unit) {
				case AntennaAmplitudeUnit.Ampere:
					valueInUnit = Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmToAmpere(valueInDbm, this.Impedance.Value);
					break;
				case AntennaAmplitudeUnit.DecibelMicrovolt:
				case AntennaAmplitudeUnit.DecibelMicrovoltPerMeter:
				case AntennaAmplitudeUnit.DecibelMicroamperePerMeter:
				case AntennaAmplitudeUnit.DecibelPicotesla:
				case AntennaAmplitudeUnit.DecibelGauss:
				case AntennaAmplitudeUnit.DecibelMicroampereNoConvert:
				case AntennaAmplitudeUnit.DecibelMicrovoltPerMHz:
				case AntennaAmplitudeUnit.DecibelMicrovoltPerMeterPerMHz:
				case AntennaAmplitudeUnit.DecibelMicroamperePerMeterPerMHz:
				case AntennaAmplitudeUnit.DecibelPicoteslaPerMHz:
				case AntennaAmplitudeUnit.DecibelGaussPerMHz:
				case AntennaAmplitudeUnit.DecibelMicroampereNoConvertPerMHz:
					valueInUnit = Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmToDbuv(valueInDbm, this.Impedance.Value);
					break;
				case AntennaAmplitudeUnit.DecibelMicroampere:
				case AntennaAmplitudeUnit.DecibelMicroamperePerMHz:
					valueInUnit = Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmToDbua(valueInDbm, this.Impedance.Value);
					break;
				case AntennaAmplitudeUnit.DecibelMilliampere:
				case AntennaAmplitudeUnit.DecibelMilliamperePerMHz:
					valueInUnit = Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmToDbma(valueInDbm, this.Impedance.Value);
					break;
				case AntennaAmplitudeUnit.DecibelMillivolt:
				case AntennaAmplitudeUnit.DecibelMillivoltPerMHz:
					valueInUnit = Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmToDbmv(valueInDbm, this.Impedance.Value);
					break;
				case AntennaAmplitudeUnit.DecibelMilliwatt:
					valueInUnit = valueInDbm;
					break;
				case AntennaAmplitudeUnit.DecibelPicowatt:
				case AntennaAmplitudeUnit.DecibelPicowattPerMHz:
					valueInUnit = Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmToDbpw(valueInDbm);
					break;
				case AntennaAmplitudeUnit.Volt:
					valueInUnit = Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmToVrms(valueInDbm, this.Impedance.Value);
					break;
				case AntennaAmplitudeUnit.Watt:
					valueInUnit = Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmToWatt(valueInDbm);
					break;
				case AntennaAmplitudeUnit.DecibelMicrowatt:
					// Continuing the earlier example, a stored -30 reads back as 0 dBµW.
					valueInUnit = valueInDbm + 30;
					break;
				// Units that SetValue stores unconverted are also returned unconverted.
				default:
					valueInUnit = valueInDbm;
					break;
			}
			return valueInUnit;
		}
	}
}
