/*
 * Declares an enumerable, resizable array of parameters that can be indexed, searched and
 * validated as a whole, and cloned into a similar array under flags for properties and key.
 */
using System.Collections;
using Keysight.Ccl.Api.UI.Scpi;   // IScpiFactoryObject
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api;

namespace Keysight.SA.Data
{
    public interface IParameterArray : IScpiFactoryObject, ISetting, IEnumerable
    {
        object DefaultValue { get; set; }

        IParameterArray CreateSimilarParameterArray(bool cloneProperties = true, bool cloneKeySaveRecall = true);

        int FindIndex(object val);

        IParameter this[int index] { get; }

        bool IsValid(object value);

        int Size { get; set; }

        object Validate(object value);

        ArrayList Value { get; }
    }
}
