/*
 * Builds a handful of settings, sets and reads them directly and prints their values and text,
 * then registers some of them as SCPI commands and queries in a tree and runs SCPI messages
 * against it in one session. The settings are shared by both halves, so SCPI writes show up in the
 * later printout, and any queued errors are drained at the end.
 */
using System;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.AppCommon;
using Keysight.SA.Data;

namespace Keysight.SA.Data.Example
{
    /// <summary>
    /// Uses the settings library as an application would: a few settings, their values and
    /// display text, then the same settings driven over SCPI.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var center = new FrequencyParameter { MinValue = 0, MaxValue = 26.5e9 };
            var impedance = new ImpedanceParameter { Value = 50 };
            var unit = new AmplitudeUnitParameter();
            // The level is given the impedance and unit settings, so its conversions and text can
            // draw on them.
            var level = new AmplitudeParameter { Impedance = impedance, AmplitudeUnit = unit };
            var power = new OnOffParameter();
            // Four elements, each limited to -10..10 and keyed "offset".
            var offsets = new DoubleParameterArray { Size = 4, MinimumValue = -10, MaximumValue = 10, Key = "offset" };

            center.Parse("1.5 GHz");
            Console.WriteLine("Center frequency: {0}", center);
            center.StepUp();
            Console.WriteLine("After one step up: {0} Hz", center.Value);
            level.Parse("-10 dBm");
            Console.WriteLine("Level: {0} dBm = {1:F4} V = {2:F2} dBuV", level.Value,
                level.GetValue(AntennaAmplitudeUnit.Volt), level.GetValue(AntennaAmplitudeUnit.DecibelMicrovolt));
            unit.Value = AntennaAmplitudeUnit.Volt;
            Console.WriteLine("Level shown in the unit setting's unit: {0}", level);
            power.Value = OnOffValue.On;
            Console.WriteLine("Output: {0}", power);
            // 25 lies outside the -10..10 limits, so the printed value shows how an element
            // handles an out-of-range write.
            offsets[2].Value = 25;
            Console.WriteLine("{0} = {1} (kept within {2}..{3})", offsets[2].Key, offsets[2].Value, offsets.MinimumValue, offsets.MaximumValue);

            var extender = new ScpiExtender();
            extender.SetScpiCommand(center, "[:SENSe]:FREQuency:CENTer");
            extender.SetScpiQuery(center, "[:SENSe]:FREQuency:CENTer");
            extender.SetScpiCommand(power, ":OUTPut[:STATe]");
            extender.SetScpiQuery(power, ":OUTPut[:STATe]");
            extender.SetArrayScpiCommand(offsets, ":TRACe<4>:OFFSet");
            extender.SetArrayScpiQuery(offsets, ":TRACe<4>:OFFSet");
            var tree = new ScpiTree();
            // Puts the extender's commands and queries into the tree under the group name;
            // messages are run against this tree.
            new SAScpiFactory { ScpiTree = tree, GroupName = "example" }.AddScpiExtender(extender);

            var session = new SessionId("example");
            // Semicolons join several units into one message, and the last message gives a
            // frequency in volts.
            foreach (string message in new[] { ":FREQ:CENT 2.4 GHz", ":FREQ:CENT?", ":OUTP OFF;:OUTP?", ":TRAC1:OFFS -3.5", ":TRAC1:OFFS?;:TRAC1:OFFS? MAX", ":FREQ:CENT 1 V" })
            {
                string answer = ScpiMessageRunner.Run(tree, session, message);
                // An empty answer means the message held no query.
                Console.WriteLine("SCPI {0,-30} -> {1}", message, answer.Length == 0 ? "(no answer)" : answer);
            }
            Console.WriteLine("Center frequency now: {0}", center);
            string error;
            // Reads queue entries until the no-error answer comes back.
            while ((error = session.ReadError()) != "0,\"No error\"")
            {
                Console.WriteLine("Error queue: {0}", error);
            }
        }
    }
}
