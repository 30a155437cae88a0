// Stand-in for the missing host framework (Keysight.Ccl): the attributes that describe enum values.
using System;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.Ccl.Api.UI
{
    /// <summary>The text shown for an enum value.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class GuiNameAttribute : Attribute
    {
        public GuiNameAttribute(string longForm)
        {
            LongForm = longForm;
        }

        public string LongForm { get; private set; }
    }

    /// <summary>
    /// The SCPI mnemonic of an enum value, written in SCPI case: the upper-case lead is the short
    /// form ("NORMal" gives "NORM"). An empty name has no short form.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ScpiNameAttribute : Attribute
    {
        public ScpiNameAttribute(string name)
        {
            LongForm = name;
            ShortForm = string.IsNullOrEmpty(name) ? null : ScpiName.ShortFormOf(name);
        }

        public string ShortForm { get; private set; }

        public string LongForm { get; private set; }
    }

    /// <summary>Marks an enum whose values are units of a quantity.</summary>
    [AttributeUsage(AttributeTargets.Enum)]
    public sealed class UnitListAttribute : Attribute
    {
    }

    /// <summary>Marks a unit that takes no SI prefix (no "kdBm").</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class PrefixNotAllowedAttribute : Attribute
    {
    }
}
