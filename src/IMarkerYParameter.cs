/*
 * Declares an amplitude-style parameter for a marker's Y value that can switch off unit
 * translation.
 */
namespace Keysight.SA.Data
{
    public interface IMarkerYParameter : IAmplitudeBaseParameter
    {
        new SAMarkerYDataElement DataElement { get; }

        bool NoUnitTranslation { get; set; }
    }
}
