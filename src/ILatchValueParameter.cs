/*
 * Declares a parameter holding an unsigned 64-bit value; the ulong type is why it is marked not
 * CLS-compliant.
 */
using System;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    [CLSCompliant(false)]
    public interface ILatchValueParameter : IParameter<ulong>, IParameter
    {
        new SANondecimalDataElement DataElement { get; }
    }

}
