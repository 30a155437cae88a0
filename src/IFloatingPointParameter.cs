/*
 * Declares a numeric parameter over a floating-point type that adds an accuracy setting and a
 * switch for whether NaN is accepted.
 */
using System;

using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{
    public interface IFloatingPointParameter<TVal> : INumericParameter<TVal>
        where TVal : struct, IComparable, IFormattable, IComparable<TVal>, IEquatable<TVal>
    {
        Accuracy Accuracy { get; set; }

        bool NanAllowed { get; set; }
    }
}
