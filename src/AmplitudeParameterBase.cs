/*
 * Shared base for amplitude parameters that can be bound to an impedance parameter. It steps
 * values on a logarithmic scale. It limits which display units may be chosen, depending on whether
 * an impedance is bound and on the internal unit. It raises a formatted-value change when a new
 * impedance is bound or that impedance's value changes. Parsing goes straight to the parsing
 * adapter.
 */
using System;

namespace Keysight.SA.Data {
	public abstract class AmplitudeParameterBase : QuantityParameter, IAmplitudeBaseParameter {
		private IImpedanceParameter _Impedance = null;
		public abstract IAmplitudeUnitParameter AmplitudeUnit { get; set; }
		public abstract AntennaAmplitudeUnit InternalUnit { get; set; }

		protected AmplitudeParameterBase(SAQuantityWithImpedanceDataElement dataElement, Enum defaultFormat)
			: base(dataElement, "A5", defaultFormat) {
			// Amplitudes should be increasing/decreasing logarithmically like RF output power, DSO volts/div, etc.
			this.StepProvider = new Keysight.Ccl.Api.UI.LogarithmicSequenceProvider(6);
		}

		/// <summary>
		/// The cast holds because the constructor only accepts an
		/// SAQuantityWithImpedanceDataElement.
		/// </summary>
		public new SAQuantityWithImpedanceDataElement DataElement {
			get {
				return (SAQuantityWithImpedanceDataElement)base.DataElement;
			}
		}

		/// <summary>
		/// With no impedance and a dBm internal unit, dBm passes, while voltage, current and field
		/// units and dB throw ArgumentException. Any other unit, such as Watt, falls through to the
		/// base method. With any other internal unit, the base method runs unchecked.
		/// </summary>
		protected override void SetFormattingUnit(SAQuantityUIAdapter uiAdapter, Enum unit) {
			if (this.Impedance == null) {
				if(this.InternalUnit == AntennaAmplitudeUnit.DecibelMilliwatt) {
					switch ((AntennaAmplitudeUnit)unit) {
						case AntennaAmplitudeUnit.DecibelMilliwatt:
							break;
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
							throw new ArgumentException("You must specify a reference to use these units when the internal unit is dBm.");
						case AntennaAmplitudeUnit.Decibel:
							throw new ArgumentException("dB is not a valid choice.");
					}
				}
				base.SetFormattingUnit(uiAdapter, unit);
				return;
			}
			// With an impedance bound, every listed unit is accepted and only dB is rejected; the
			// base method is not called on this path.
			if (this.InternalUnit == AntennaAmplitudeUnit.DecibelMilliwatt) {
				switch ((AntennaAmplitudeUnit)unit) {
					case AntennaAmplitudeUnit.DecibelMilliwatt:
					case AntennaAmplitudeUnit.Watt:
						break;
					case AntennaAmplitudeUnit.Volt:
						break;
					case AntennaAmplitudeUnit.Ampere:
						break;
					case AntennaAmplitudeUnit.DecibelMillivolt:
						break;
					case AntennaAmplitudeUnit.DecibelMicrovolt:
						break;
					case AntennaAmplitudeUnit.DecibelMilliampere:
						break;
					case AntennaAmplitudeUnit.DecibelMicroampere:
						break;
					case AntennaAmplitudeUnit.DecibelMicrowatt:
						break;
					case AntennaAmplitudeUnit.DecibelPicowatt:
						break;
					case AntennaAmplitudeUnit.DecibelMicrovoltPerMeter:
						break;
					case AntennaAmplitudeUnit.DecibelMicroamperePerMeter:
						break;
					case AntennaAmplitudeUnit.DecibelPicotesla:
						break;
					case AntennaAmplitudeUnit.DecibelGauss:
						break;
					case AntennaAmplitudeUnit.DecibelMicroampereNoConvert:
						break;
					case AntennaAmplitudeUnit.Decibel:
						throw new ArgumentException("dB is not a valid choice.");
				}
			}

			// If we have an AmplitudeUnit, then that will be the changing unit.
			if ( this.AmplitudeUnit == null ) {
				// Otherwise we do.  So set it.
				uiAdapter.UnitDataElement.Value = unit;
			}
		}

		/// <summary>
		/// Converted readouts depend on the impedance, so any change to it is reported as a change
		/// in formatted value.
		/// </summary>
		private void _Impedance_ValueChanged(object sender, EventArgs e) {
			this.OnFormattedValueChanged(EventArgs.Empty);
		}

		public IImpedanceParameter Impedance {
			get {
				return this._Impedance;
			}
			// Nothing happens when the same instance is assigned. The old handler is removed
			// before the field changes, so the previous impedance stops notifying. The weak
			// subscription keeps the impedance parameter from holding this one alive. Setting null
			// detaches without raising a change.
			set {
				if (this._Impedance != value) {
					this.DataElement.ImpedanceDataElement = (value == null) ? null : value.DataElement;
					if (this._Impedance != null) {
						System.Windows.WeakEventManager<IDataObject, EventArgs>.RemoveHandler(this._Impedance, "ValueChanged", this._Impedance_ValueChanged);
					}
					this._Impedance = value;
					if (this._Impedance != null) {
						this.OnFormattedValueChanged(EventArgs.Empty);
						System.Windows.WeakEventManager<IDataObject, EventArgs>.AddHandler(this._Impedance, "ValueChanged", this._Impedance_ValueChanged);
					}
				}
			}
		}

		/// <summary>
		/// The adapter parses in its own unit, which AmplitudeParameter's InternalUnit setter keeps
		/// in step with the data element.
		/// </summary>
		public override void Parse(string parseString) {
			this.ParsingUIAdapter.ParseAndSetValue(parseString);
		}
	}
}
