/*
 * Declares a typed array of boolean parameters whose indexer returns IBooleanParameter;
 * BooleanParameterArray implements it.
 */
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    public interface IBooleanParameterArray : IParameterArray<bool>
    {
        new IBooleanParameter this[int index] { get; }
    }
}
