/*
 * Declares a parameter whose value is a ListValue, with an element-type parameter, a maximum
 * length and the message used when that length is exceeded.
 */
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    public interface IListParameter : IParameter<ListValue>, IParameter
    {
        new SAListDataElement DataElement { get; }

        IParameter ElementType { get; set; }

        int MaxLength { get; set; }

        string MaxLengthErrorMessage { get; set; }
    }
}
