// Stand-in for the missing host framework (Keysight.Ccl): unit enums and the SI prefixes of unit texts.
using System;
using System.Reflection;

namespace Keysight.Ccl.Api.UI
{
    [UnitList]
    public enum FrequencyUnit
    {
        [GuiName("Hz"), ScpiName("HZ")]
        Hertz,
        [GuiName("kHz"), ScpiName("KHZ")]
        kHz,
        [GuiName("MHz"), ScpiName("MHZ")]
        MHz,
        [GuiName("GHz"), ScpiName("GHZ")]
        GHz,
    }

    [UnitList]
    public enum TimeUnit
    {
        [GuiName("s"), ScpiName("S")]
        Second,
    }

    [UnitList]
    public enum ImpedanceUnit
    {
        [GuiName("Ohm"), ScpiName("OHM")]
        Ohm,
    }

    /// <summary>Amplitude units; the numbers are shared with the applications' own amplitude unit enums.</summary>
    [UnitList]
    public enum DbmUnit
    {
        [GuiName("dBm"), ScpiName("DBMw"), PrefixNotAllowed]
        DecibelMilliwatt = 0,
        [GuiName("dB"), ScpiName("DB"), PrefixNotAllowed]
        Decibel = 1,
        [GuiName("W"), ScpiName("W")]
        Watt = 2,
        [GuiName("V"), ScpiName("V")]
        Volt = 3,
        [GuiName("A"), ScpiName("A")]
        Ampere = 4,
        [GuiName("dBmV"), ScpiName("DBMV"), PrefixNotAllowed]
        DecibelMillivolt = 5,
        [GuiName("dBµV"), ScpiName("DBUV"), PrefixNotAllowed]
        DecibelMicrovolt = 6,
        [GuiName("dBmA"), ScpiName("DBMA"), PrefixNotAllowed]
        DecibelMilliampere = 7,
        [GuiName("dBµA"), ScpiName("DBUA"), PrefixNotAllowed]
        DecibelMicroampere = 8,
        [GuiName("dBuW"), ScpiName("DBUW"), PrefixNotAllowed]
        DecibelMicrowatt = 9,
        [GuiName("dBpW"), ScpiName("DBPW"), PrefixNotAllowed]
        DecibelPicowatt = 10,
    }

    /// <summary>SI prefixes and what the attributes of a unit enum value say.</summary>
    public static class UnitInfo
    {
        /// <summary>The prefixes, longest first so that "da" is tried before "d".</summary>
        public static readonly string[] Prefixes = { "da", "Y", "Z", "E", "P", "T", "G", "M", "k", "h", "d", "c", "m", "u", "µ", "μ", "n", "p", "f", "a", "z", "y" };
        private static readonly int[] PrefixExponents = { 1, 24, 21, 18, 15, 12, 9, 6, 3, 2, -1, -2, -3, -6, -6, -6, -9, -12, -15, -18, -21, -24 };

        public static double PrefixMultiplier(string prefix)
        {
            if (prefix.Length == 0)
                return 1;
            int index = Array.IndexOf(Prefixes, prefix);
            if (index < 0)
                throw new ArgumentException(string.Format("'{0}' is not an SI prefix.", prefix));
            return Math.Pow(10, PrefixExponents[index]);
        }

        /// <summary>The prefix for a power of ten that is a multiple of three, from 1e-24 to 1e24.</summary>
        public static string PrefixOf(int exponent)
        {
            int index = Array.IndexOf(PrefixExponents, exponent);
            return exponent == 0 ? string.Empty : (exponent == -6 ? "µ" : Prefixes[index]);
        }

        public static string GuiName(Enum unit)
        {
            var attribute = Attribute<GuiNameAttribute>(unit);
            return attribute == null ? unit.ToString() : attribute.LongForm;
        }

        public static bool PrefixAllowed(Enum unit)
        {
            return Attribute<PrefixNotAllowedAttribute>(unit) == null;
        }

        /// <summary>
        /// The size of a unit relative to the first unit of its enum, read from the prefix its text
        /// adds to the first unit's text: "kHz" is 1000 "Hz".
        /// </summary>
        public static double Scale(Enum unit)
        {
            Array values = Enum.GetValues(unit.GetType());
            string baseName = GuiName((Enum)values.GetValue(0));
            string name = GuiName(unit);
            if (name == baseName || baseName.Length == 0 || !name.EndsWith(baseName, StringComparison.Ordinal))
                return 1;
            return PrefixMultiplier(name.Substring(0, name.Length - baseName.Length));
        }

        public static T Attribute<T>(Enum value) where T : Attribute
        {
            FieldInfo field = value.GetType().GetField(value.ToString(), BindingFlags.Public | BindingFlags.Static);
            return field == null ? null : (T)System.Attribute.GetCustomAttribute(field, typeof(T), false);
        }
    }
}
