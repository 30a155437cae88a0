// Stand-in for the missing host framework (Keysight.Ccl): the interfaces that tie settings to SCPI.
using System;

namespace Keysight.Ccl.Api.UI
{
    /// <summary>A parameter of the user interface.</summary>
    public interface IParameter
    {
    }

    /// <summary>Anything whose current value a SCPI action can hand to a callback.</summary>
    public interface IScpiSetting
    {
        object Value { get; }
    }

    /// <summary>A numeric element that SCPI can read and write.</summary>
    public interface IScpiNumeric<T> : IScpiSetting
    {
    }

    /// <summary>A numeric element with a unit that SCPI can read and write.</summary>
    public interface IScpiQuantity<T> : IScpiNumeric<T>
    {
    }

    /// <summary>An enum element that SCPI can read and write by mnemonic.</summary>
    public interface IScpiEnum : IScpiSetting
    {
    }

    /// <summary>A string element that SCPI can read and write.</summary>
    public interface IScpiString : IScpiSetting
    {
    }

    /// <summary>A value SCPI writes in non-decimal (#H, #Q, #B) form.</summary>
    public interface IScpiNondecimalValue
    {
    }
}
