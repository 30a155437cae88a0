/*
 * Declares an array of list parameters whose indexer returns IListParameter elements.
 */
using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{
    public interface IListParameterArray : IParameterArray<ListValue>
    {
        new IListParameter this[int index] { get; }
    }
}
