/*
 * Declares an enum parameter over AntennaAmplitudeUnit whose data element is the amplitude-unit
 * specific type.
 */
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
namespace Keysight.SA.Data
{
    public interface IAmplitudeUnitParameter : IEnumParameter<AntennaAmplitudeUnit>, IEnumParameter, IParameter<AntennaAmplitudeUnit>
    {
        new SAAmplitudeUnitDataElement DataElement { get; }
    }
}
