/*
 * Lists the units an amplitude value can be expressed in, and ties each member to its on-screen
 * label and its SCPI mnemonic through attributes. The existing comments group the members into
 * three sets: power, ratio and linear units; logarithmic voltage, current, power and field units;
 * and per-MHz density forms of those. IAmplitudeParameter uses this enum for its InternalUnit and
 * for its unit-specific SetValue and GetValue, and IAmplitudeUnitParameter wraps it as an enum
 * parameter.
 */
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    /// <summary>
    /// Each member carries a GuiName for display and a ScpiName for remote commands, so renaming a
    /// member does not change either string.
    /// </summary>
    [Keysight.Ccl.Api.UI.UnitList]
    public enum AntennaAmplitudeUnit
    {
        // this is only for <Amplitude> usage
        [Keysight.Ccl.Api.UI.GuiName("dBm"), ScpiName("DBMw"), PrefixNotAllowed]
        DecibelMilliwatt,
        [Keysight.Ccl.Api.UI.GuiName("dB"), ScpiName("DB"), PrefixNotAllowed]
        Decibel,
        /// <summary>
        /// Watt, Volt and Ampere are the only members without PrefixNotAllowed, which makes them
        /// the linear units here; every decibel-based unit carries the attribute.
        /// </summary>
        [Keysight.Ccl.Api.UI.GuiName("W"),  ScpiName("W")]
        Watt,
        [Keysight.Ccl.Api.UI.GuiName("V"),  ScpiName("V")]
        Volt,
        [Keysight.Ccl.Api.UI.GuiName("A"),  ScpiName("A")]
        Ampere,

        // not supported in Main and Adjusted scale unless in Antenna Support

        [Keysight.Ccl.Api.UI.GuiName("dBmV" ), ScpiName("DBMV"), PrefixNotAllowed]
        DecibelMillivolt,
        [Keysight.Ccl.Api.UI.GuiName("dBµV" ), ScpiName("DBUV"), PrefixNotAllowed]
        DecibelMicrovolt,
        [Keysight.Ccl.Api.UI.GuiName("dBmA" ), ScpiName("DBMA"), PrefixNotAllowed]
        DecibelMilliampere,
        [Keysight.Ccl.Api.UI.GuiName("dBµA"  ), ScpiName("DBUA"), PrefixNotAllowed]
        DecibelMicroampere,
        [Keysight.Ccl.Api.UI.GuiName("dBuW"  ), ScpiName("DBUW"), PrefixNotAllowed]
        DecibelMicrowatt,
        [Keysight.Ccl.Api.UI.GuiName("dBpW"  ), ScpiName("DBPW"), PrefixNotAllowed]
        DecibelPicowatt,
        /// <summary>
        /// The per-meter units express field strength, and the picotesla and gauss units that
        /// follow express magnetic flux density, all on a decibel scale.
        /// </summary>
        [Keysight.Ccl.Api.UI.GuiName("dBµV/m"  ), ScpiName("DBUVM"), PrefixNotAllowed]
        DecibelMicrovoltPerMeter,
        [Keysight.Ccl.Api.UI.GuiName("dBµA/m"  ), ScpiName("DBUAM"), PrefixNotAllowed]
        DecibelMicroamperePerMeter,
        [Keysight.Ccl.Api.UI.GuiName("dBpT"  ), ScpiName("DBPT"), PrefixNotAllowed]
        DecibelPicotesla,
        [Keysight.Ccl.Api.UI.GuiName("dBG"   ), ScpiName("DBG"), PrefixNotAllowed]
        DecibelGauss,
        [Keysight.Ccl.Api.UI.GuiName("dBμA"   ), ScpiName(""), PrefixNotAllowed]
        DecibelMicroampereNoConvert,

        // only for Antenna scale and <MarkerY> parameter group
        [Keysight.Ccl.Api.UI.GuiName("dBmV/MHz" ), ScpiName("DBMV_MHZ"), PrefixNotAllowed]
        DecibelMillivoltPerMHz,
        /// <summary>
        /// Each per-MHz SCPI name is the matching plain unit's mnemonic with "_MHZ" appended; the
        /// per-meter units use "_MMHZ" instead.
        /// </summary>
        [Keysight.Ccl.Api.UI.GuiName("dBmA/MHz" ), ScpiName("DBMA_MHZ"), PrefixNotAllowed]
        DecibelMilliamperePerMHz,
        [Keysight.Ccl.Api.UI.GuiName("dBµV/MHz" ), ScpiName("DBUV_MHZ"), PrefixNotAllowed]
        DecibelMicrovoltPerMHz,
        [Keysight.Ccl.Api.UI.GuiName("dBµA/MHz" ), ScpiName("DBUA_MHZ"), PrefixNotAllowed]
        DecibelMicroamperePerMHz,
        [Keysight.Ccl.Api.UI.GuiName("dBpW/MHz" ), ScpiName("DBPW_MHZ"), PrefixNotAllowed]
        DecibelPicowattPerMHz,
        [Keysight.Ccl.Api.UI.GuiName("dBµV/m/MHz"), ScpiName("DBUV_MMHZ"), PrefixNotAllowed]
        DecibelMicrovoltPerMeterPerMHz,
        [Keysight.Ccl.Api.UI.GuiName("dBµA/m/MHz"), ScpiName("DBUA_MMHZ"), PrefixNotAllowed]
        DecibelMicroamperePerMeterPerMHz,
        [Keysight.Ccl.Api.UI.GuiName("dBpT/MHz" ), ScpiName("DBPT_MHZ"), PrefixNotAllowed]
        DecibelPicoteslaPerMHz,
        [Keysight.Ccl.Api.UI.GuiName("dBG/MHz"  ), ScpiName("DBG_MHZ"), PrefixNotAllowed]
        DecibelGaussPerMHz,


        /// <summary>
        /// This last member has no ScpiName attribute, unlike every other member.
        /// </summary>
        [Keysight.Ccl.Api.UI.GuiName("dBμA/MHz"   ), PrefixNotAllowed]
        DecibelMicroampereNoConvertPerMHz,

    }

}
