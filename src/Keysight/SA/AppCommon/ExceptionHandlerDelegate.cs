/*
 * Declares a callback type for handling an exception, and bit flags that can be combined with OR
 * to choose how an exception is handled.
 */
using System;

namespace Keysight.SA.AppCommon
{
    public delegate void ExceptionHandlerDelegate(Exception ex);

    [Flags]
    public enum ExceptionHandlingEnum
    { 
        Default         = 0x0,
        Accumulate      = 0x01,
        FireInstanceHandler  = 0x02,
        FireStaticHandler    = 0x04,
        ThrowException  = 0x10,
    };

}
