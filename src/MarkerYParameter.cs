/*
 * Configures an amplitude parameter for marker Y readings whose internal unit is fixed at dBm. A
 * separate unit data element follows whichever amplitude-unit parameter is assigned, and the
 * formatting adapter reads its unit from that element. The SCPI quantity parameter is built from
 * the value's and the unit's inner data elements, so AmplitudeUnit must be set before that
 * parameter is created.
 */
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Hooks;

namespace Keysight.SA.Data
{
    public class MarkerYParameter : AmplitudeParameterBase, IMarkerYParameter
    {
        public MarkerYParameter() : base(new SAMarkerYDataElement(), MarkerYUnit.Watt)
        {
            // The unit element comes from a field initializer, so it already exists when this
            // constructor body runs.
            FormattingUIAdapter.ExternalUnitDataElement = _MarkerYUnitDataElement;
        }

        private IAmplitudeUnitParameter _AmplitudeUnit;
        private SAMarkerYUnitDataElement _MarkerYUnitDataElement = new SAMarkerYUnitDataElement();

        public override IAmplitudeUnitParameter AmplitudeUnit
        {
            get { return _AmplitudeUnit; }
            set
            {
                // Relinking is skipped when the same parameter is assigned again, and assigning
                // null unlinks the unit element.
                if (_AmplitudeUnit != value)
                {
                    _MarkerYUnitDataElement.LinkedDataElement = value == null ? null : value.DataElement;
                    _AmplitudeUnit = value;
                }
            }
        }

        protected override ScpiParameter OnCreateScpiParameter()
        {
            if (_AmplitudeUnit == null)
            {
                throw new System.InvalidOperationException("MarkerYParameter.AmplitudeUnit cannot be null when creating a SCPI node for a MarkerYParameter.");
            }
            var scpiParameter = new Keysight.Ccl.Api.UI.Scpi.QuantityParameter(DataElement.InnerDataElement, _MarkerYUnitDataElement.InnerDataElement);
            scpiParameter.DefaultEnabled = true;
            
            return scpiParameter;
        }

        public SAMarkerYDataElement DataElement => (SAMarkerYDataElement) base.DataElement;

	    public override AntennaAmplitudeUnit InternalUnit
        {
            get { return AntennaAmplitudeUnit.DecibelMilliwatt; }
            // The getter always returns DecibelMilliwatt, and the setter throws for any other
            // unit, so assigning dBm changes nothing.
            set
            {
                if (value != AntennaAmplitudeUnit.DecibelMilliwatt)
                {
                    throw new System.NotSupportedException("MarkerYParameter only supports an internal unit of dBm.");
                }

            }
        }

        public bool NoUnitTranslation
        {
            get { return _MarkerYUnitDataElement.NoUnitTranslation;}
            set { _MarkerYUnitDataElement.NoUnitTranslation = value;}
        }

        SANumericUIAdapter IFormatAdapter<SANumericUIAdapter>.FormattingUIAdapter { get { return FormattingUIAdapter; } }
        SANumericUIAdapter IFormatAdapter<SANumericUIAdapter>.ParsingUIAdapter { get { return ParsingUIAdapter; } }
    }
}
