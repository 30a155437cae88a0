/*
 * Narrows a double parameter array's indexer so that it returns amplitude parameters.
 */
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    public interface IAmplitudeParameterArray : IDoubleParameterArray
    {
        new IAmplitudeParameter this[int index] { get; }
    }
}
