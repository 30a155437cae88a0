/*
 * Tests run SCPI messages against a tree built from settings and check the setting values, the
 * answers and the session's error queue. Build pairs each setting with its SCPI string and
 * registers it through a ScpiExtender. The factory then adds those nodes to the shared `_Tree`.
 * Run sends one message for `_Session` and returns its answers. Each test ends by reading the
 * error queue, where `0,"No error"` shows that nothing was queued.
 */
using System;
using System.Threading;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.AppCommon;
using Keysight.SA.Data;
using Keysight.SA.Data.CdfExtensions;
using Xunit;

namespace Keysight.SA.Data.Tests
{
    public class ScpiCommandTests
    {
        /// <summary>
        /// Every Build call in a test adds to this one tree; xUnit makes a new class instance per
        /// test, so each test starts with an empty tree.
        /// </summary>
        private readonly ScpiTree _Tree = new ScpiTree();
        /// <summary>
        /// The session every message runs for; ReadError takes entries from its error queue, oldest
        /// first.
        /// </summary>
        private readonly SessionId _Session = new SessionId("test");

        /// <summary>Registers each setting as command and query on its string and builds the tree.</summary>
        private void Build(params object[] settingsAndStrings)
        {
            var extender = new ScpiExtender();
            // Arguments come in pairs: the setting at an even index and its SCPI string at the
            // next one.
            for (int i = 0; i < settingsAndStrings.Length; i += 2)
            {
                var setting = settingsAndStrings[i];
                var scpi = (string)settingsAndStrings[i + 1];
                // Immediate actions get only a command; every other setting gets a command and a
                // query on the same string, so the string needs no trailing "?".
                if (setting is ImmediateAction)
                {
                    extender.SetImmediateActionCommand((ImmediateAction)setting, scpi);
                }
                else
                {
                    extender.SetScpiCommand((IParameter)setting, scpi);
                    extender.SetScpiQuery((IParameter)setting, scpi);
                }
            }
            // Errors and warnings both throw, so a bad SCPI string fails the test inside Build
            // rather than being kept.
            var factory = new SAScpiFactory { ScpiTree = _Tree, GroupName = "test", ErrorHandling = ExceptionHandlingEnum.ThrowException, WarningHandling = ExceptionHandlingEnum.ThrowException };
            factory.AddScpiExtender(extender);
        }

        private string Run(string message)
        {
            // Answers from all queries in the message come back joined by ";"; a message without a
            // query returns "".
            return ScpiMessageRunner.Run(_Tree, _Session, message);
        }

        [Fact]
        public void FrequencyIsSetAndQueriedInLongOrShortFormAndAnyCase()
        {
            var center = new FrequencyParameter();
            // The bracketed SENSe node is optional: one message leaves it out and another spells
            // it "sense".
            Build(center, "[:SENSe]:FREQuency:CENTer");
            int changes = 0;
            center.ValueChanged += (s, e) => changes++;

            // The GHz suffix scales the number, so "1.5 GHz" stores 1.5e9 and raises ValueChanged
            // once.
            Assert.Equal("", Run(":FREQ:CENT 1.5 GHz"));
            Assert.Equal(1.5e9, center.Value);
            Assert.Equal(1, changes);
            // The lower-case long form is accepted, and the frequency is answered as plain decimal
            // digits.
            Assert.Equal("1500000000", Run(":sense:frequency:center?"));
            // "CENT?" after ";" has no leading colon, so it resolves under the previous path
            // ":SENS:FREQ:".
            Run(":SENS:FREQ:CENT 100 KHZ;CENT?");
            Assert.Equal(1e5, center.Value);
            var copies = new IntParameter();
            // A second Build adds to the same tree, next to the frequency node.
            Build(copies, ":HCOPy1:COPies");
            // ";:" goes back to the root, and "HCOPY" without its digit reaches the same node as
            // "HCOP1", so the answer is 2.
            Assert.Equal("2", Run(":HCOP1:COP 2;:HCOPY:COP?"));
            Assert.Equal("0,\"No error\"", _Session.ReadError());
        }

        [Fact]
        public void NumericQueriesAnswerLimitsAndDefaultAndValuesAreClamped()
        {
            var level = new DoubleParameter { MinValue = -5, MaxValue = 10, DefaultValue = 3 };
            Build(level, ":LEVel");

            // 20 is above MaxValue and is clamped to 10 without queuing an error.
            Run(":LEV 20");
            Assert.Equal(10.0, level.Value);
            // MIN and MAXimum answer the limits rather than the value; the three answers are
            // joined by ";".
            Assert.Equal("-5;10;10", Run(":LEV? MIN;:LEV? MAXimum;:LEV?"));
            // DEF sets DefaultValue, 3.
            Run(":LEV DEF");
            Assert.Equal("3", Run(":LEV?"));
            Assert.Equal("0,\"No error\"", _Session.ReadError());
        }

        [Fact]
        public void EnumBooleanStringListAndLatchSettingsTakeTheirScpiForms()
        {
            var sweep = new SingleContParameter();
            var display = new BooleanParameter();
            var title = new StringParameter();
            var list = new ListParameter { ElementType = new DoubleParameter() };
            var register = new LatchValueParameter();
            Build(sweep, ":INITiate:CONTinuous", display, ":DISPlay:ENABle", title, ":DISPlay:TITLe",
                list, ":LIST:FREQuency", register, ":STATus:REGister");

            // One message sets five kinds: enum character data, boolean OFF, a single-quoted
            // string holding double quotes, a comma list, and hex #H1F (31).
            Run(":INIT:CONT CONTinuous;:DISP:ENAB OFF;:DISP:TITL 'My \"trace\"';:LIST:FREQ 1,2.5,3;:STAT:REG #H1F");
            Assert.Equal(SingleCont.Continuous, sweep.Value);
            Assert.False(display.Value);
            Assert.Equal("My \"trace\"", title.Value);
            Assert.Equal(new double[] { 1, 2.5, 3 }, (double[])list.Value.ToArray());
            Assert.Equal(31UL, register.Value);
            // The enum answers in short form, the boolean as 0, and the string in double quotes
            // with its inner quotes doubled.
            Assert.Equal("CONT;0;\"My \"\"trace\"\"\";1,2.5,3;#H1F",
                Run(":INIT:CONT?;:DISP:ENAB?;:DISP:TITL?;:LIST:FREQ?;:STAT:REG?"));
            // Lower-case short form "sing" selects Single.
            Run(":INIT:CONT sing");
            Assert.Equal(SingleCont.Single, sweep.Value);
            Assert.Equal("0,\"No error\"", _Session.ReadError());
        }

        [Fact]
        public void AmplitudeUnitSettingGoesThroughItsOwnParameter()
        {
            var unit = new AmplitudeUnitParameter();
            Build(unit, ":UNIT:POWer");

            Run(":UNIT:POW DBMV");
            Assert.Equal(AntennaAmplitudeUnit.DecibelMillivolt, unit.Value);
            Assert.Equal("DBMV", Run(":UNIT:POW?"));
            Assert.Equal("0,\"No error\"", _Session.ReadError());
        }

        /// <summary>
        /// Signature for array actions: the callback receives the numeric suffix that was sent.
        /// </summary>
        private delegate void SuffixCallback(SANumericSuffixDataElement suffix);

        [Fact]
        public void ImmediateActionsRunTheirCallbackWithTheSuffix()
        {
            int presets = 0;
            int clearedMarker = -1;
            var preset = new ImmediateAction { CallbackDelegate = new Action(() => presets++) };
            // "<4>" makes four MARKer instances; sending MARK3 gives Index 2, so suffix 1 maps to
            // index 0.
            var clear = new ImmediateAction { IsArray = true, CallbackDelegate = new SuffixCallback(s => clearedMarker = s.Index) };
            Build(preset, ":SYSTem:PRESet", clear, ":CALCulate:MARKer<4>:CLEar");

            Run(":SYST:PRES;:CALC:MARK3:CLE");
            Assert.Equal(1, presets);
            Assert.Equal(2, clearedMarker);
            Assert.Equal("0,\"No error\"", _Session.ReadError());
        }

        [Fact]
        public void RefusedMessagesLeaveTheSettingAndReportInTheSession()
        {
            // While the setting is disabled, a command is refused with this message and number,
            // which is queued as -221.
            var level = new DoubleParameter { DisabledErrorMessage = "Level is coupled", DisabledErrorNumber = ScpiStatusNumber.ExecClrTabError };
            var sweep = new SingleContParameter();
            var clear = new ImmediateAction { IsArray = true, CallbackDelegate = new SuffixCallback(s => { }) };
            Build(level, ":LEVel", sweep, ":INITiate:CONTinuous", clear, ":CALCulate:MARKer<4>:CLEar");
            level.Value = 1;
            level.Enabled = false;

            Run(":LEV 2");
            Assert.Equal(1.0, level.Value);
            // Suffix 5 lies outside the four instances of "<4>" and queues -114.
            Run(":CALC:MARK5:CLE");
            // SOMEtimes names no member, so -141 is queued and the sweep stays at Single.
            Run(":INIT:CONT SOMEtimes");
            Assert.Equal(SingleCont.Single, sweep.Value);
            // Each ReadError returns one entry, in the order the refusals happened.
            Assert.Equal("-221,\"Level is coupled\"", _Session.ReadError());
            Assert.Equal("-114,\"Header suffix out of range\"", _Session.ReadError());
            Assert.Equal("-141,\"Illegal parameter value; 'SOMEtimes'\"", _Session.ReadError());
        }

        [Fact]
        public void GlobalSessionIdIsTheSessionOfTheMessageBeingRun()
        {
            SessionId seen = null;
            var publish = new ImmediateAction
            {
                CallbackDelegate = new Action(() =>
                {
                    // Inside the callback the global session is the one whose message is running.
                    seen = SAGlobalSessionId.CurrentSessionId;
                    // Only the publish with a status number reaches the queue; the final read
                    // finds the queue empty.
                    SAGlobalSessionId.Publish(StatusSeverity.Warning, null, null);
                    SAGlobalSessionId.Publish(StatusSeverity.Warning, ScpiStatusNumber.DataOutOfRange);
                })
            };
            Build(publish, ":SYSTem:PUBLish");

            Run(":SYST:PUBL");
            Assert.Same(_Session, seen);
            Assert.Equal("-222,\"Data out of range\"", _Session.ReadError());
            // Once the run ends, the global session is cleared again.
            Assert.Null(SAGlobalSessionId.CurrentSessionId);

            // With this thread set as the UI context, the callback sees no session and its
            // publishes queue nothing for `_Session`.
            SAGlobalSessionId.SetUiContext(Thread.CurrentThread.ManagedThreadId);
            try
            {
                Run(":SYST:PUBL");
            }
            finally
            {
                // Reset in finally, so a failed run cannot leave the UI context set on this
                // thread.
                SAGlobalSessionId.ResetUiContext();
            }
            Assert.Null(seen);
            Assert.Equal("0,\"No error\"", _Session.ReadError());
        }
    }
}
