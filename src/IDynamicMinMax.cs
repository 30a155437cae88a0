/*
 * Exposes a value's minimum and maximum as parameters of the same value type, where TVal is a
 * comparable, equatable struct.
 */
using System;

using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{
    public interface IDynamicMinMax<TVal, TParam>
        where TVal : struct, IComparable, IFormattable, IComparable<TVal>, IEquatable<TVal>
        where TParam : IParameter<TVal>
    {
        TParam DynamicMax { get; set; }

        TParam DynamicMin { get; set; }
    }
}
