/*
 * Declares a numeric parameter array over double whose indexer returns IDoubleParameter; the
 * amplitude, frequency and marker-Y arrays build on it.
 */
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    public interface IDoubleParameterArray : INumericParameterArray<double>
    {
        new IDoubleParameter this[int index] { get; }
    }
}
