/*
 * Configures a quantity parameter for frequency that starts enabled, with key "freq" and GHz as
 * its unit. Its parser first tries unit-suffixed text and falls back to the base parser.
 */
using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{
	/// <summary>
	/// Helps manage SA specific frequency parameters.
	/// </summary>
	public class FrequencyParameter : QuantityParameter, IFrequencyParameter
	{
		/// <summary>
		/// Initializes a new instance of FrequencyParameter class.
		/// </summary>
		public FrequencyParameter()
			: base(new SAFrequencyDataElement(), "A5", FrequencyUnit.GHz)
		{
			Enabled = true;
			Key = "freq";
		}

		public SAFrequencyDataElement DataElement => (SAFrequencyDataElement) base.DataElement;

	    public override void Parse(string parseString)
        {
            // The two arrays pair by index: GHz with 1e9, MHz with 1e6, kHz with 1e3, Hz with 1,
            // and the trailing empty suffix gives bare numbers a multiplier of 1.
            var unitStrings = new[] { "GHz", "MHz", "kHz", "Hz", "" };
            var unitMultipliers = new double[] { 1e9, 1e6, 1e3, 1, 1 };
            // The assignment sits inside the try, so an exception from either ParseUnits or the
            // Value setter hands the original string to the base parser.
            try
            {
                Value = ParseUnits(parseString, unitStrings, unitMultipliers);
            }
            catch
            {
                base.Parse(parseString);
            }
        }

        public Precision Precision
        {
            get { return InternalPrecision; }
            set { InternalPrecision = value; }
        }

		#region Public Properties

        SANumericUIAdapter IFormatAdapter<SANumericUIAdapter>.FormattingUIAdapter { get { return FormattingUIAdapter; } }
        SANumericUIAdapter IFormatAdapter<SANumericUIAdapter>.ParsingUIAdapter  { get { return ParsingUIAdapter; } }

		#endregion
	}
}
