/*
 * An enum data element for choosing an amplitude unit, defaulting to dBm, with Value and
 * ValueLocked retyped to AntennaAmplitudeUnit over the base's object-typed accessors.
 */
using Keysight.Ccl.Api.UI;


namespace Keysight.SA.Data
{
    public class SAAmplitudeUnitDataElement : SAEnumDataElement
    {
        public SAAmplitudeUnitDataElement()
            : base(AntennaAmplitudeUnit.DecibelMilliwatt)
        {
        }

        public new AntennaAmplitudeUnit Value
        {
            get { return (AntennaAmplitudeUnit)ValueAsObject; }
            set { ValueAsObject = value; }
        }
        public new AntennaAmplitudeUnit ValueLocked
        {
            get { return (AntennaAmplitudeUnit)ValueLockedAsObject; }
        }
    }
}
