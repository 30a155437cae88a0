/*
 * Quantity parameter that shows one value either as a time in seconds or as a frequency in hertz,
 * chosen by the unit of its formatting adapter. Each mode keeps its own accuracy and precision.
 * The active mode's values live in the base Accuracy and InternalPrecision, and the inactive
 * mode's values live in private fields. Setting InternalUnit swaps the two sets, then changes the
 * data element's unit type and the adapter unit under the data object's lock. Parse tries unit
 * suffixes for the current mode before falling back to the base parser.
 */
using System;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
	public sealed class TimeFreqParameter : QuantityParameter, ITimeFreqParameter
	{
		/// <summary>
		/// Null means the frequency precision follows the frequency accuracy.
		/// </summary>
		private Precision _FrequencyPrecision;
		private Accuracy _FrequencyAccuracy = new RelativeAccuracy(10);
		private Accuracy _TimeAccuracy = new RelativeAccuracy(10);

		public TimeFreqParameter()
			: base(new SAFixedUnitDataElement(typeof(SATimeUnit)), "A3", SATimeUnit.Second)
		{
			FormatProvider = EngineeringFormatter.Default;
			Key = "time";
		}

		public new SAFixedUnitDataElement DataElement
		{
			get
			{
				return (SAFixedUnitDataElement)base.DataElement;
			}
		}

		protected override void SetFormattingUnit(SANumericUIAdapter uiAdapter, string unit)
		{
			// The unit in the format string picks the mode: "Hz" means frequency and "s" means
			// time; any other non-empty unit throws.
			if (unit == string.Empty)
				throw new ArgumentException("This parameter requires a unit in the format string.");

			if (unit == "Hz")
			{
				InternalUnit = TimeFrequencyUnit.Hertz;
			}
			else if (unit == "s")
			{
				InternalUnit = TimeFrequencyUnit.Second;
			}
			else
			{
				throw new ArgumentException("This Parameter object does not support the specified units.");
			}
		}

		public Accuracy FrequencyAccuracy
		{
			get
			{
				// In hertz mode the live base accuracy is the frequency accuracy; in time mode the
				// saved copy is returned.
				return InternalUnit == TimeFrequencyUnit.Hertz ? Accuracy : _FrequencyAccuracy;
			}
			set
			{
				if (InternalUnit == TimeFrequencyUnit.Hertz)
					Accuracy = value;
				else
					_FrequencyAccuracy = value;
			}
		}

		public Precision FrequencyPrecision
		{
			get
			{
				if (InternalUnit == TimeFrequencyUnit.Hertz)
				{
					return InternalPrecision;
				}
				else
				{
					if (_FrequencyPrecision == null)
						return _FrequencyAccuracy;
					else
						return _FrequencyPrecision;
				}
			}
			set
			{
				if (InternalUnit == TimeFrequencyUnit.Hertz)
				{
					InternalPrecision = value;
				}
				// The field is stored in both modes so that a later switch into hertz loads this
				// precision.
				_FrequencyPrecision = value;
			}
		}

		private static TimeFrequencyUnit ToTimeFrequencyUnit(Enum value)
		{
			TimeFrequencyUnit eValue;

			// Only seconds and hertz are recognized; any other adapter unit makes InternalUnit
			// throw.
			if (value.Equals(SATimeUnit.Second))
			{
				eValue = TimeFrequencyUnit.Second;
			}
			else if (value.Equals(FrequencyUnit.Hertz))
			{
				eValue = TimeFrequencyUnit.Hertz;
			}
			else
			{
				throw new ArgumentException("Unrecognized value.");
			}

			return eValue;
		}

		private static Enum ToEnum(TimeFrequencyUnit value)
		{
			Enum unitValue;

			if (value == TimeFrequencyUnit.Hertz)
			{
				unitValue = FrequencyUnit.Hertz;
			}
			else
			{
				unitValue = SATimeUnit.Second;
			}

			return unitValue;
		}

		public TimeFrequencyUnit InternalUnit
		{
			get
			{
				return ToTimeFrequencyUnit(FormattingUIAdapter.Unit);
			}
			set
			{
				Enum unitValue = ToEnum(value);

				// Setting the current unit again does nothing and raises no event.
				if (FormattingUIAdapter.Unit.Equals(unitValue) == false)
				{
					if (value == TimeFrequencyUnit.Hertz)
					{
						// The time accuracy is saved before the frequency accuracy replaces it, so
						// a later switch back can restore it.
						_TimeAccuracy = Accuracy;
						SetAccuracy(_FrequencyAccuracy);
						if (_FrequencyPrecision == null)
							InternalPrecision = _FrequencyAccuracy;
						else
							InternalPrecision = _FrequencyPrecision;
					}
					else
					{
						_FrequencyAccuracy = Accuracy;
						// Frequency precision is saved back only if one was set explicitly;
						// otherwise it stays null and keeps following the accuracy.
						if (_FrequencyPrecision != null)
							_FrequencyPrecision = InternalPrecision;
						SetAccuracy(_TimeAccuracy);
						InternalPrecision = _TimeAccuracy;
					}

					// The unit type and the adapter unit change together, so readers that take the
					// same lock see them change at once.
					lock (DataObject.SyncRoot)
					{
						DataElement.UnitType = unitValue.GetType();
						FormattingUIAdapter.Unit = unitValue;
					}

					OnFormattedValueChanged(EventArgs.Empty);
				}
			}
		}

		public override void Parse(string parseString)
		{
			string[] units;
			double[] scales;

			if (InternalUnit == TimeFrequencyUnit.Hertz)
			{
				units = new string[] { "GHz", "MHz", "kHz", "Hz", "" };
				// Units and scales pair by position, for example "MHz" with 1e6; the empty entry
				// pairs with a scale of one.
				scales = new double[] { 1e9, 1e6, 1e3, 1e0, 1e0 };
			}
			else
			{
				units = new string[] { "ks", "ms", "us", "ns", "s", "" };
				scales = new double[] { 1e3, 1e-3, 1e-6, 1e-9, 1.0, 1.0 };
			}

			try
			{
				Value = ParseUnits(parseString, units, scales);
				return;
			}
			catch
			{
			}

			base.Parse(parseString);
		}

		public Accuracy TimeAccuracy
		{
			get
			{
				return InternalUnit == TimeFrequencyUnit.Second ? Accuracy : _TimeAccuracy;
			}
			set
			{
				if (InternalUnit == TimeFrequencyUnit.Second)
					Accuracy = value;
				else
					_TimeAccuracy = value;
			}
		}

		public override string ToString()
		{
			return base.ToString();
		}
	}
}
