/*
 * Declares a typed numeric parameter that hides the double-typed MinValue and MaxValue with TVal
 * versions.
 */
using System;

using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{
    public interface INumericParameter<TVal> : INumericParameter, IParameter<TVal>
        where TVal : struct, IComparable, IFormattable, IComparable<TVal>, IEquatable<TVal>
    {
        new TVal MaxValue { get; set; }

        new TVal MinValue { get; set; }
    }
}
