/*
 * Declares a double parameter array whose indexer returns marker-Y parameters.
 */
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    public interface IMarkerYParameterArray : IDoubleParameterArray
    {
        new IMarkerYParameter this[int index] { get; }
    }
}
