/*
 * Declares a numeric parameter array over int whose indexer returns IIntParameter elements.
 */
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api;

namespace Keysight.SA.Data
{
    public interface IIntParameterArray : INumericParameterArray<int>
    {
        new IIntParameter this[int index] { get; }
    }
}
