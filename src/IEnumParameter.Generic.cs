using System;

namespace Keysight.SA.Data
{
    /// <summary>
    /// An enum setting whose value is typed as TVal.
    /// </summary>
    public interface IEnumParameter<TVal> : IEnumParameter, IParameter<TVal>
        where TVal : struct, IComparable, IFormattable
    {
    }
}
