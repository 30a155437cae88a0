/*
 * Configures a quantity parameter for impedance in ohms over an SAImpedanceDataElement and exposes
 * its typed data element and UI adapters.
 */
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Hooks;

namespace Keysight.SA.Data
{
	public class ImpedanceParameter : QuantityParameter, IImpedanceParameter
	{
		public ImpedanceParameter()
			: base(new SAImpedanceDataElement(), "A5", ImpedanceUnit.Ohm)
		{}

		public SAImpedanceDataElement DataElement => (SAImpedanceDataElement) base.DataElement;

        SANumericUIAdapter IFormatAdapter<SANumericUIAdapter>.FormattingUIAdapter { get { return FormattingUIAdapter; } }
        SANumericUIAdapter IFormatAdapter<SANumericUIAdapter>.ParsingUIAdapter  { get { return ParsingUIAdapter; } }
    }
}
