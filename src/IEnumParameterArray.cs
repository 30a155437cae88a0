/*
 * Declares arrays of enum parameters that expose the enum type and the member table. A generic
 * form narrows the indexer to typed IEnumParameter<TVal> elements.
 */
using System;

using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    public interface IEnumParameterArray : IParameterArray
    {
        Type EnumType { get; }

        EnumMemberInfoHashtable Members { get; }

        new IEnumParameter this[int index] { get; }
    }

    public interface IEnumParameterArray<TVal> : IEnumParameterArray, IParameterArray<TVal>
        where TVal : struct, IComparable, IFormattable
    {
        new IEnumParameter<TVal> this[int index] { get; }
    }
}
