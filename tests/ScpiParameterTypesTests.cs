/*
 * Tests how each SA parameter type parses SCPI arguments, answers queries, refuses bad input, and
 * describes itself to the SDL generator. A setting reaches the tree in one of two ways. Build
 * registers it through an extender and the factory. AddNode puts a ScpiParameter directly on a
 * child of the root, with a command that has no action and a query returning the same parameter.
 * ErrorNumbers empties the session's error queue into a list of numbers, so a test can compare the
 * whole sequence of refusals at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.Framework;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.SA.AppCommon;
using Keysight.SA.Data.CdfExtensions;
using Xunit;

namespace Keysight.SA.Data.Tests
{
    public class ScpiParameterTypesTests
    {
        /// <summary>
        /// Twelfth has value 2, which is the value the SDL enum definition reports for "Trace12".
        /// </summary>
        public enum TraceChoice
        {
            First,
            Second,
            Twelfth,
        }

        /// <summary>
        /// Keys of the marker's element table; CurrentKey selects between them.
        /// </summary>
        public enum MarkerAxis
        {
            Frequency,
            Time,
        }

        private readonly ScpiTree _Tree = new ScpiTree();
        private readonly SessionId _Session = new SessionId("types");

        /// <summary>Registers the setting as command and query on the string and builds the tree.</summary>
        private void Build(IParameter setting, string scpi)
        {
            var extender = new ScpiExtender();
            extender.SetScpiCommand(setting, scpi);
            extender.SetScpiQuery(setting, scpi);
            new SAScpiFactory { ScpiTree = _Tree, ErrorHandling = ExceptionHandlingEnum.ThrowException, WarningHandling = ExceptionHandlingEnum.ThrowException }
                .AddScpiExtender(extender);
        }

        /// <summary>Puts a parameter that no setting makes on a node under the root, as a host would.</summary>
        private void AddNode(string mnemonic, ScpiParameter parameter, ScpiQuery query = null)
        {
            // Without an explicit query, the node answers with the same parameter through an empty
            // action.
            _Tree.Root.AddChild(new ScpiNode(mnemonic, new ScpiCommand(new[] { parameter }, null), query ?? new ScpiQuery(null, QueryUIAction.Empty, parameter)));
        }

        private string Run(string message)
        {
            return ScpiMessageRunner.Run(_Tree, _Session, message);
        }

        /// <summary>Reads the error queue to its end.</summary>
        private int[] ErrorNumbers()
        {
            var numbers = new List<int>();
            // Reads until the entry beginning "0,", which is the no-error entry; the number before
            // the first comma is kept, for example -141 from `-141,"..."`.
            for (string e = _Session.ReadError(); !e.StartsWith("0,"); e = _Session.ReadError())
                numbers.Add(int.Parse(e.Substring(0, e.IndexOf(','))));
            return numbers.ToArray();
        }

        [Fact]
        public void EnumNamesEndingInDigitsAreTakenInShortAndLongFormAndAnsweredByMnemonic()
        {
            var trace = new EnumParameter(typeof(TraceChoice));
            trace.Members.Add(new EnumMemberInfo(TraceChoice.First, "Trace 1", "TRACe1", true));
            trace.Members.Add(new EnumMemberInfo(TraceChoice.Second, "Trace 2", "TRACe2", true));
            // This mnemonic is mixed case after its first letter, so its short form is "T12"
            // rather than a TRAC form.
            trace.Members.Add(new EnumMemberInfo(TraceChoice.Twelfth, "Trace 12", "Trace12", true));
            Build(trace, ":DISPlay:TRACe");
            // Built from mnemonics alone; its value is the index of the chosen mnemonic, so
            // "normal" gives 2.
            var detector = new SAScpiEnumParameter(new[] { "TRACe1", "Trace12", "NORMal" });
            AddNode("DETector", detector);

            // The long form "trace2" is accepted in any case and answered as the short form TRAC2.
            Assert.Equal("TRAC2;T12", Run(":DISP:TRAC trace2;:DISP:TRAC?;:DISP:TRAC T12;:DISP:TRAC?"));
            Assert.Equal(TraceChoice.Twelfth, trace.Value);
            Assert.Equal("TRAC1;T12;NORM", Run(":DET TRACE1;:DET?;:DET trace12;:DET?;:DET normal;:DET?"));
            Assert.Equal(2, detector.DataElement.Value);
            // "TRACE" without digits matches no member, queues -141, and leaves Twelfth.
            Run(":DISP:TRAC TRACE");
            Assert.Equal(TraceChoice.Twelfth, trace.Value);
            Assert.Equal(new[] { -141 }, ErrorNumbers());
        }

        [Fact]
        public void EnumSettingTakesOnOffAndNumbersAndAnswersOneOrZero()
        {
            var output = new OnOffParameter();
            Build(output, ":OUTPut");

            // ON and 0 give 1 and 0; the number 0.7 reads as On.
            Assert.Equal("1;0;1", Run(":OUTP ON;:OUTP?;:OUTP 0;:OUTP?;:OUTP 0.7;:OUTP?"));
            Assert.Equal(OnOffValue.On, output.Value);
            // "off" is taken; MAYBE is refused with -104 and leaves Off.
            Run(":OUTP off;:OUTP MAYBE");
            Assert.Equal(OnOffValue.Off, output.Value);
            Assert.Equal(new[] { -104 }, ErrorNumbers());
        }

        /// <summary>
        /// #Q777 is octal 511, answered #H1FF; #b1010 is binary 10, answered #HA; the largest
        /// decimal ulong is accepted too.
        /// </summary>
        [Theory]
        [InlineData("#Q777", 511UL, "#H1FF")]
        [InlineData("#b1010", 10UL, "#HA")]
        [InlineData("18446744073709551615", ulong.MaxValue, "#HFFFFFFFFFFFFFFFF")]
        public void LatchValueTakesNondecimalAndDecimalFormsAndAnswersHex(string argument, ulong value, string answer)
        {
            var register = new LatchValueParameter();
            Build(register, ":STATus:REGister");

            Assert.Equal(answer, Run(":STAT:REG " + argument + ";:STAT:REG?"));
            Assert.Equal(value, register.Value);
            Assert.Equal("0,\"No error\"", _Session.ReadError());
        }

        [Fact]
        public void LatchValueRefusesWhatIsNotOneUInt64()
        {
            var register = new LatchValueParameter();
            Build(register, ":STATus:REGister");
            register.Value = 7;

            // Seventeen hex digits need more than 64 bits, which queues -222; a 2 in binary data
            // queues -104, and a negative decimal also queues -104.
            Run(":STAT:REG #H10000000000000000");
            Run(":STAT:REG #B102");
            Run(":STAT:REG -1");
            Assert.Equal(7UL, register.Value);
            Assert.Equal(new[] { -222, -104, -104 }, ErrorNumbers());
            // The constructor throws for a NondecimalValue made from a uint; the SDL test builds
            // one from 0UL without error.
            Assert.Throws<ArgumentException>(() => new SALatchValueParameter(new NondecimalDataElement(new NondecimalValue(7U))));
        }

        [Fact]
        public void QuantityOffTakesDecibelsOrOffAsNaN()
        {
            var attenuation = new QuantityOffParameter(new DecibelDataElement(0.0));
            AddNode("EATTenuation", attenuation);

            // A decibel suffix is accepted, storing 6.
            Assert.Equal("6", Run(":EATT 6 DB;:EATT?"));
            Assert.Equal(6.0, attenuation.DataElement.Value);
            // OFF is taken without an error, and the query that follows still answers 6.
            Assert.Equal("6", Run(":EATT off;:EATT?"));
            // A hertz suffix does not fit a decibel quantity: -131 is queued and 6 stays.
            Run(":EATT 3 HZ");
            Assert.Equal(6.0, attenuation.DataElement.Value);
            Assert.Equal(new[] { -131 }, ErrorNumbers());
        }

        [Fact]
        public void PowerListIsReadToTheEndOfTheMessageAndReadBackAsEntries()
        {
            var list = new ListPowerParameter();
            AddNode("LIST", list);

            // Each entry is nine tokens: frequency, reference level, attenuation, then OFF or an
            // electronic attenuation, filter, RBW, VBW, time and trigger level. OFF is stored as
            // disabled with 0, and a number such as 6 as enabled with that value, so every entry
            // holds ten fields.
            Run(":LIST 1 GHZ,-10,10,OFF,NORM,1 MHZ,3 MHZ,1 MS,0, 2.5e9,-20 DBM,20,6,rrc,10 KHZ,30 KHZ,0.5,-3");
            var entries = ((ListPowerParameter.ListPowerEntriesContainer)list.DataElement.Value).ToListPowerEntries();
            Assert.Equal(2, entries.Length);
            Assert.Equal(new object[] { 1e9, -10.0, 10.0, false, 0.0, FilterType.Normal, 1e6, 3e6, 1e-3, 0 }, Fields(entries[0]));
            Assert.Equal(new object[] { 2.5e9, -20.0, 20.0, true, 6.0, FilterType.RRC, 1e4, 3e4, 0.5, -3 }, Fields(entries[1]));
            // Each entry is read back as ten numbers: OFF as "0,0", an enabled attenuation as
            // "1,6", filter Normal as 1 and RRC as 3.
            Assert.Equal("1000000000,-10,10,0,0,1,1000000,3000000,0.001,0,2500000000,-20,20,1,6,3,10000,30000,0.5,-3", Run(":LIST?"));
            Assert.Equal("0,\"No error\"", _Session.ReadError());
        }

        /// <summary>
        /// The same ten fields, in the order the query answers them.
        /// </summary>
        private static object[] Fields(ListPowerEntry e)
        {
            return new object[] { e.AnalyzerFrequency, e.ReferenceLevel, e.ReferenceAttenuation, e.ElectronicAttenuationEnabled, e.ElectronicAttenuation, e.FilterType, e.Rbw, e.Vbw, e.MeasurementTime, e.TriggerLevel };
        }

        [Theory]
        [InlineData(200, 0)]
        [InlineData(201, -223)]
        public void PowerListTakesAtMost200Entries(int count, int error)
        {
            var list = new ListPowerParameter();
            AddNode("LIST", list);

            // 200 entries are stored as 2000 values, 10 per entry; 201 entries queue -223 and
            // leave the list empty.
            Run(":LIST " + string.Join(",", Enumerable.Repeat("1e9,0,10,OFF,OFF,1e6,1e6,0.1,0", count)));
            Assert.Equal(error == 0 ? count * 10 : 0, ((ListValue)list.DataElement.Value).Length);
            Assert.Equal(error == 0 ? new int[0] : new[] { error }, ErrorNumbers());
        }

        [Fact]
        public void PowerListRefusesAnIncompleteEntry()
        {
            var list = new ListPowerParameter();
            AddNode("LIST", list);

            // The second entry has two of its nine tokens, so -109 is queued and not even the
            // complete first entry is stored.
            Run(":LIST 1e9,0,10,OFF,OFF,1e6,1e6,0.1,0,2e9,0");
            Assert.Equal(0, ((ListValue)list.DataElement.Value).Length);
            Assert.Equal(new[] { -109 }, ErrorNumbers());
        }

        [Fact]
        public void MarkerQuantityFollowsTheCurrentKeyWithLimitQueriesAndFlags()
        {
            // The frequency starts at 1e6 with limits 0 to 3.6e9; the time runs from 0 to 10.
            var frequency = new FrequencyDataElement(1e6, new RelativeAccuracy(10), false, 0.0, 3.6e9);
            var time = new TimeDataElement(0.0, new RelativeAccuracy(10), false, 0.0, 10.0);
            // The table maps each axis to its element, and CurrentKey picks the one that commands
            // and queries act on.
            var marker = new ScpiMarkerParameter(new Hashtable { { MarkerAxis.Frequency, frequency }, { MarkerAxis.Time, time } }, MarkerAxis.Frequency);
            // Optional MIN/MAX argument for the query; the query action passes its value to
            // SADataQueryCalled.
            var limit = new Keysight.Ccl.Api.UI.Scpi.EnumParameter(new EnumDataElement(QueryParameterValue.Default, true)) { IsOptional = true };
            var action = new QueryUIAction(new Func<QueryParameterValue, double>(marker.SADataQueryCalled), null, limit.DataElement);
            AddNode("MX", marker, new ScpiQuery(new ScpiParameter[] { limit }, action, marker));

            // 2 GHz is stored on the frequency element; MIN and MAX answer that element's limits,
            // 0 and 3.6e9.
            Assert.Equal("2000000000;0;3600000000", Run(":MX 2 GHZ;:MX?;:MX? MIN;:MX? MAX"));
            marker.CurrentKey = MarkerAxis.Time;
            // After switching to Time, "5 MS" sets 0.005 while the frequency keeps 2e9.
            Assert.Equal("0.005;10", Run(":MX 5 MS;:MX?;:MX? MAXimum"));
            Assert.Equal(2e9, frequency.Value);

            marker.DefaultEnabled = true;
            marker.PositiveInfinityEnabled = true;
            // INF sets the time to its maximum, 10.
            Run(":MX INF");
            Assert.Equal(10.0, time.Value);
            Run(":MX DEF");
            Assert.Equal(0.0, time.Value);
            // Switching the key clears DefaultEnabled, so DEF and INF are each refused with -104
            // and the frequency stays at 2e9.
            marker.CurrentKey = MarkerAxis.Frequency;
            Assert.False(marker.DefaultEnabled);
            Run(":MX DEF");
            Run(":MX INF");
            Assert.Equal(2e9, frequency.Value);
            Assert.Equal(new[] { -104, -104 }, ErrorNumbers());
        }

        [Fact]
        public void InstrumentSelectResolvesLongOrShortNameToShortForm()
        {
            // Choices in long form, with index 0 selected at the start.
            var select = new InstrumentSelectParameter(new[] { "SANalyzer", "BASic", "PNOise" }, 0);
            AddNode("INSTrument", select);

            Assert.Equal("SAN", Run(":INST?"));
            // Both the lower-case long form and a quoted short form are accepted, and the answer
            // is always the short form.
            Assert.Equal("PNO;BAS", Run(":INST pnoise;:INST?;:INST 'BAS';:INST?"));
            // A name outside the choices queues -224 with its own text and keeps BAS.
            Run(":INST VSA");
            Assert.Equal("BAS", select.DataElement.Value);
            Assert.Equal("-224,\"VSA is not a valid choice\"", _Session.ReadError());
        }

        [Fact]
        public void SdlHooksDescribeTheSixTypesAndRegisterTheEnumDefinition()
        {
            var assembly = typeof(SAScpiEnumParameter).Assembly;
            // Single throws unless exactly one type in the assembly implements the response hooks;
            // the instance is created through a non-public constructor.
            Type type = assembly.GetTypes().Single(t => typeof(ISdlGeneratorExtensionsParameterResponse).IsAssignableFrom(t));
            var hooks = (ISdlGeneratorExtensionsParameterResponse)Activator.CreateInstance(type, true);
            // The same object also implements the semantic-type hook.
            var semantic = (ISdlGeneratorExtensionsSemantic)hooks;
            var generator = new SdlDocument();
            var document = generator.Document;

            var enumElement = new EnumDataElement(TraceChoice.First, true);
            // Each row: the parameter, its expected semanticType, its parameter-type XML and its
            // response-type XML.
            var cases = new object[][]
            {
                new object[] { new EnumBoolScpiParameter(new EnumDataElement(OnOffValue.Off, true), OnOffValue.On, OnOffValue.Off), "Boolean",
                    "<Character><EnumRef name=\"Boolean\" /></Character><DecimalNumeric><EnumRef name=\"Boolean\" /></DecimalNumeric>", "<NR1Numeric><EnumRef name=\"Boolean\" /></NR1Numeric>" },
                new object[] { new InstrumentSelectParameter(new[] { "SANalyzer" }, 0), "String", "<String />", "<String />" },
                new object[] { new ListPowerParameter(), "1-D Array", "<ArbitraryBlock />", "<DefiniteLengthArbitraryBlock />" },
                new object[] { new QuantityOffParameter(new DecibelDataElement(0.0)), "Real", "<DecimalNumeric />", "<NR3Numeric />" },
                new object[] { new SALatchValueParameter(new NondecimalDataElement(new NondecimalValue(0UL))), "Long Integer", "<NonDecimalNumeric />", "<HexadecimalNumeric />" },
                new object[] { new SAScpiEnumParameter(enumElement, new[] { "TRACe1", "Trace12" }, new Enum[] { TraceChoice.First, TraceChoice.Twelfth }), "String",
                    "<Character><EnumRef name=\"Trace_type\" /></Character>", "<Character><EnumRef name=\"Trace_type\" /></Character>" },
            };
            foreach (object[] row in cases)
            {
                var parameter = (ScpiParameter)row[0];
                XmlElement semanticNode = document.CreateElement("Parameter");
                XmlElement parameterNode = document.CreateElement("Type");
                XmlElement responseNode = document.CreateElement("Type");
                // Each hook returns true for a type it handles and writes into the node it is
                // given.
                Assert.True(semantic.GetSemanticTypeExtension(semanticNode, parameter, true));
                // The name "Trace" becomes the enum definition "Trace_type", which both enum XML
                // forms refer to.
                Assert.True(hooks.GenerateParameterTypeDefinitionExtension(generator, parameterNode, parameter, "Trace"));
                Assert.True(hooks.GenerateResponseTypeDefinitionExtension(generator, responseNode, parameter, "Trace"));
                Assert.Equal(row[1], semanticNode.GetAttribute("semanticType"));
                Assert.Equal(row[2], parameterNode.InnerXml);
                Assert.Equal(row[3], responseNode.InnerXml);
            }

            // Across all six rows, only the enum parameter adds a global definition.
            var enumDefinition = (XmlElement)generator.GlobalDefinitions.SelectSingleNode("Enum[@name='Trace_type']");
            Assert.Single(generator.GlobalDefinitions.ChildNodes);
            // Members are listed with mnemonic, enum value and short-form alias; "Trace12" is
            // written as TRACe12 with value 2 and alias T12, and sorting keeps the comparison
            // stable.
            Assert.Equal("TRACe1 0 TRAC1|TRACe12 2 T12", string.Join("|", enumDefinition.ChildNodes.Cast<XmlElement>()
                .Select(m => m.GetAttribute("mnemonic") + " " + m.GetAttribute("value") + " " + m.GetAttribute("aliases")).OrderBy(s => s, StringComparer.Ordinal)));

            var other = new BoolParameter(new BooleanDataElement(false));
            XmlElement untouched = document.CreateElement("Type");
            // BoolParameter is not a type these hooks handle: all three return false and the node
            // stays empty.
            Assert.False(semantic.GetSemanticTypeExtension(untouched, other, true));
            Assert.False(hooks.GenerateParameterTypeDefinitionExtension(generator, untouched, other, "Other"));
            Assert.False(hooks.GenerateResponseTypeDefinitionExtension(generator, untouched, other, "Other"));
            Assert.Equal("<Type />", untouched.OuterXml);
        }
    }
}
