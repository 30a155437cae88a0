/*
 * Quantity parameter for time in seconds. It parses the suffixes ks, ms, us, ns and s before
 * falling back to the base parser, and exposes the internal precision as a public property.
 */
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
	public class TimeParameter : QuantityParameter, ITimeParameter
	{
		public TimeParameter()
			: base (new SATimeDataElement(), "A3", TimeUnit.Second)
		{
			Key = "time";
		}

		public new SATimeDataElement DataElement
		{
			get
			{
				return (SATimeDataElement)base.DataElement;
			}
		}

		public override void Parse(string parseString)
		{
			// Each suffix pairs with the scale at the same position, so "us" maps to 1e-6.
			string[] units = new string[] { "ks", "ms", "us", "ns", "s", "" };
			double[] scales = new double[] { 1e3, 1e-3, 1e-6, 1e-9, 1.0, 1.0 };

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

		public Precision Precision
		{
			get
			{
				return InternalPrecision;
			}
			set
			{
				InternalPrecision = value;
			}
		}
	}
}
