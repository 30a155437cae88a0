/*
 * Declares numeric parameter arrays. The plain form's indexer returns INumericParameter, and the
 * generic form adds typed array-wide minimum and maximum values, which NumericParameterArray
 * pushes to every element.
 */
using System;

using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    public interface INumericParameterArray : IParameterArray
    {
        new INumericParameter this[int index] { get; }
    }

    public interface INumericParameterArray<TVal> : IParameterArray<TVal>, INumericParameterArray
        where TVal : struct, IComparable, IFormattable, IComparable<TVal>, IEquatable<TVal>
    {
        TVal MinimumValue { get; set; }

        TVal MaximumValue { get; set; }
    }
}
