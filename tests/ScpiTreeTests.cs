/*
 * Tests how SAScpiFactory turns SCPI strings into tree nodes. Covered are shared and optional
 * nodes, aliases, numeric suffixes and overlapped commands. They also cover how mistakes and
 * ambiguities are reported under each handling mode. The fixture factory accumulates errors and
 * warnings, so a test builds first and then reads the kept messages through Messages. Add
 * registers a single setting chosen by a short kind code, so a test can build a mistake with one
 * call.
 */
using System;
using System.Linq;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.AppCommon;
using Keysight.SA.Data;
using Keysight.SA.Data.CdfExtensions;
using Xunit;

// SAScpiFactory keeps its mnemonic path in a static field without a lock, so no two trees may be
// built at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Keysight.SA.Data.Tests
{
    public class ScpiTreeTests
    {
        private readonly ScpiTree _Tree = new ScpiTree();
        private readonly SAScpiFactory _Factory;

        public ScpiTreeTests()
        {
            // Accumulate keeps each error and warning in CummulativeExceptions instead of
            // throwing, so a test can inspect them after the build.
            _Factory = new SAScpiFactory { ScpiTree = _Tree, GroupName = "grp", ErrorHandling = ExceptionHandlingEnum.Accumulate, WarningHandling = ExceptionHandlingEnum.Accumulate };
        }

        private string[] Messages
        {
            get { return _Factory.CummulativeExceptions.Select(e => e.Message).ToArray(); }
        }

        /// <summary>Registers the setting as a command on the string (an array also as a query) and builds it.</summary>
        private IScpiFactoryObject Add(string scpi, string kind, bool suppressCollision = false)
        {
            var extender = new ScpiExtender();
            IScpiFactoryObject setting;
            // Kind codes: "A" plus a size gives a DoubleParameterArray with command and query,
            // "IA" an immediate action, and anything else a DoubleParameter with a command only.
            if (kind.StartsWith("A"))
            {
                var array = new DoubleParameterArray { Size = int.Parse(kind.Substring(1)) };
                extender.SetArrayScpiCommand(array, scpi);
                extender.SetArrayScpiQuery(array, scpi);
                setting = array;
            }
            else if (kind == "IA")
            {
                var action = new ImmediateAction();
                extender.SetImmediateActionCommand(action, scpi);
                setting = action;
            }
            else
            {
                var level = new DoubleParameter();
                extender.SetScpiCommand(level, scpi);
                setting = level;
            }
            if (suppressCollision)
                extender.SuppressAmbiguousMnemonicCollisionWarning(setting);
            _Factory.AddScpiExtender(extender);
            return setting;
        }

        [Fact]
        public void AnExtenderBuildsOneLeafPerStringThroughSharedAndDefaultNodes()
        {
            var center = new FrequencyParameter();
            var span = new FrequencyParameter();
            var hardcopy = new OnOffParameter();
            var level = new DoubleParameter();
            var markers = new DoubleParameterArray { Size = 4 };
            int presets = 0;
            var preset = new ImmediateAction { CallbackDelegate = new Action(() => presets++) };
            var extender = new ScpiExtender();
            extender.SetScpiCommand(center, ":FREQuency:CENTer");
            extender.SetScpiQuery(center, ":FREQuency:CENTer?");
            extender.SetScpiCommand(span, ":SPAN");
            // Replaces the ":SPAN" string already in the table with the full optional-node path
            // before the build.
            ScpiExtender.ReplaceCommand(extender.ScpiTable, span, "[:SENSe]:FREQuency:SPAN");
            extender.SetScpiQuery(span, "[:SENSe]:FREQuency:SPAN?");
            extender.SetScpiCommand(hardcopy, ":HCOPy1:STATe");
            extender.SetScpiCommand(level, ":HCOPy1:LEVel");
            // The alias makes a second leaf, HCOP:POW, that holds the same level setting.
            extender.SetScpiAlias(level, ":HCOPy1:POWer", true, false);
            // Suffix range 0 to 3 covers the four-element array.
            extender.SetArrayScpiCommand(markers, ":CALCulate:MARKer<0,3>:X", true);
            extender.SetImmediateActionCommand(preset, ":SYSTem:PRESet");

            _Factory.AddScpiExtender(extender);

            Assert.Empty(Messages);
            // The factory empties the extender's table as it builds.
            Assert.Empty(extender.ScpiTable);
            var leaves = new[] { "FREQ:CENT", "FREQ:SPAN", "HCOP:STAT", "HCOP:LEV", "HCOP:POW", "CALC:MARK:X", "SYST:PRES" };
            var settings = new IScpiFactoryObject[] { center, span, hardcopy, level, level, markers, preset };
            for (int i = 0; i < leaves.Length; i++)
            {
                ScpiNode node = _Tree.FindNode(leaves[i]);
                Assert.Same(settings[i], ((SAScpiCommand)node.Command).ScpiFactoryObject);
                // Only center and span, the first two settings, were given queries.
                Assert.Equal(i < 2, node.Query != null);
                Assert.Equal("grp grp", node.GroupName + " " + node.Parent.GroupName);
            }
            // The optional node appears in brackets at the start of the full path.
            Assert.Equal(":[SENSe]:FREQuency:SPAN", _Tree.FindNode("FREQ:SPAN").FullPath);
            // HCOPy1 also answers to HCOPy, and the full path shows both names.
            Assert.Equal(":HCOPy1|HCOPy:LEVel", _Tree.FindNode("HCOP:LEV").FullPath);
            ScpiNode marker = _Tree.FindNode("CALC:MARK:X");
            // The suffix sits on the MARKer node, and the leaf's command reads it as its data
            // element.
            NumericSuffixDataElement suffix = marker.Parent.NumericSuffix;
            Assert.Same(suffix, marker.Command.RetrieveDataElement);
            Assert.Equal(new[] { 0, 3 }, new[] { suffix.MinValue, suffix.MaxValue });
            Assert.True(suffix.UseMinimumAsDefault);
            _Tree.FindNode("SYST:PRES").Command.Action.Execute();
            Assert.Equal(1, presets);
            // FindNode returns null for a path that was never built.
            Assert.Null(_Tree.FindNode("FREQ:STAR"));
        }

        [Fact]
        public void AnOverlappedCommandBuildsACommandThatRunsItsCallbackWithItsMethodParameters()
        {
            var level = new DoubleParameter { Value = 2.5 };
            ScpiParameter argument = level.CreateScpiParameter();
            double received = 0;
            // The callback takes a double; the first array supplies the values passed at Execute,
            // and the second holds the parameters the command exposes.
            var overlapped = new OverlappedCommand(new Action<double>(v => received = v), new object[] { level.DataElement.InnerDataElement }, new object[] { argument });
            var extender = new ScpiExtender();
            extender.SetOverlappedScpiCommand(overlapped, "*RST");

            _Factory.AddScpiExtender(extender);

            Assert.Empty(Messages);
            ScpiNode node = _Tree.FindNode("*RST");
            Assert.Null(node.Query);
            Assert.Same(argument, node.Command.Parameters.Single());
            // Execute passes the level's value, so 2.5 reaches the callback.
            node.Command.Action.Execute();
            Assert.Equal(2.5, received);
        }

        /// <summary>The node the string names, reached child by child.</summary>
        private ScpiNode Leaf(string scpi)
        {
            // "[:SENSe]" is rewritten to ":[SENSe]" so the split gives "[SENSe]", "FREQuency",
            // "SPAN", each found under the previous node.
            return scpi.Replace("[:", ":[").TrimStart(':').Split(':').Aggregate(_Tree.Root, (node, part) => node.FindChild(part));
        }

        [Theory]
        [InlineData("[:SENSe]:FREQuency:SPAN", ":FREQuency:SPAN", false, "Warning for SCPI string ':FREQuency:SPAN': Ambiguous mnemonic found. Collides with '[SENSe]:FREQuency:SPAN'. New node is being added to tree.")]
        [InlineData("[:SENSe]:FREQuency:SPAN", ":FREQuency:SPAN", true, null)]
        [InlineData(":DISPlay:LEVel:X", ":DISPlay:LEV:Y", false, "Ambiguous mnemonic found: ':DISPlay:LEV'. Collides with ':DISPlay:LEVel'. New node is being added to tree.")]
        [InlineData(":DISPlay:LEVel:X", ":DISPlay:LEV:Y", true, null)]
        public void AnAmbiguousShortFormWarnsUnlessSuppressedAndTheNodeIsAddedAnyway(string first, string second, bool suppress, string warning)
        {
            Add(first, "D");
            IScpiFactoryObject setting = Add(second, "D", suppress);

            // The exact warning list is expected: one message, or none when the warning is
            // suppressed.
            Assert.Equal(warning == null ? new string[0] : new[] { warning }, Messages);
            // Whether or not it warned, the colliding node is built and holds the second setting.
            Assert.Same(setting, ((SAScpiCommand)Leaf(second).Command).ScpiFactoryObject);
        }

        [Theory]
        [InlineData(null, ":MARKer<3:X", "A3", "Could not find a matching angle bracket at the end of the mnemonic")]
        [InlineData(null, ":MARKer<2,3>:X", "A3", "The minimum value for a numeric suffix must be 0 or 1")]
        [InlineData(null, ":MARKer<1,x>:X", "A2", "This SCPI string does not have a maximum value")]
        [InlineData(null, ":MARKer<1>:X", "A2", "The size of a numeric suffix must be greater than 1")]
        [InlineData(null, ":MARKer<x>:X", "A2", "The numeric suffix must be an integer greater than 1", true)]
        [InlineData(null, ":MARKer<3>:X", "D", "The parameter type \"DoubleParameter\" does not support a numeric suffix")]
        [InlineData(null, ":MARKer<3>:X", "IA", "The immediate action is not an array, but the SCPI string indicates that it is")]
        [InlineData(null, ":MARKer<0,3>:X", "A3", "The size of the parameter array does not match the size specified in the SCPI string")]
        [InlineData(null, ":MARKer<3>:X<3>", "A3", "A SCPI string can have only one numeric suffix")]
        [InlineData(":MARKer:Y", ":MARKer<3>:X", "A3", "The node \"MARKer\" already exists in the SCPI tree without a numeric suffix, but this SCPI string specifies a numeric suffix for the same node.  Use the notation \"<>\" to indicate a hidden numeric suffix")]
        [InlineData(":MARKer<3>:Y", ":MARKer:X", "D", "The node \"MARKer\" already exists in the SCPI tree with a numeric suffix, but this SCPI string does not specify a numeric suffix for the same node.  Use the notation \"<>\" to indicate a hidden numeric suffix")]
        [InlineData(":MARKer<3>:Y", ":MARKer<0,3>:X", "A4", "This node is attempting to redefine an existing numeric suffix range")]
        [InlineData(":MARKer:X", ":MARKer:X", "D", "This node has already been added")]
        [InlineData(":HIDDen<3>:Y", ":HIDDen<>:X", "D", null)]
        public void SuffixMistakesAreReportedAsErrorsOfTheirString(string first, string second, string kind, string error, bool alone = false)
        {
            // A first string with "<" is built as a three-element array; otherwise as a double.
            if (first != null)
                Add(first, first.Contains("<") ? "A3" : "D");
            Add(second, kind);

            if (error != null)
            {
                // Each error is reported as "Error in SCPI string" followed by the second string
                // and the message.
                Assert.Contains(string.Format("Error in SCPI string \"{0}\": {1}.", second, error), Messages);
                // Rows marked alone must produce exactly this one message.
                Assert.True(!alone || Messages.Length == 1);
                return;
            }
            Assert.Empty(Messages);
            // A string with "<>" builds without error and is recorded without its brackets in the
            // static list.
            Assert.Contains("HIDDen:X", SAScpiFactory.ScpiStringsWithAHiddenNumericSuffix.Cast<string>());
        }

        /// <summary>Outcome: one A per exception kept, then I, S for the handlers called and T when it threw.</summary>
        [Theory]
        [InlineData(false, ExceptionHandlingEnum.Accumulate | ExceptionHandlingEnum.FireInstanceHandler, true, true, "AI")]
        [InlineData(false, ExceptionHandlingEnum.FireStaticHandler, true, true, "S")]
        [InlineData(false, ExceptionHandlingEnum.ThrowException, true, true, "T")]
        [InlineData(false, ExceptionHandlingEnum.Default, true, true, "AI")]
        [InlineData(false, ExceptionHandlingEnum.Default, false, true, "AS")]
        [InlineData(false, ExceptionHandlingEnum.Default, false, false, "AT")]
        [InlineData(true, ExceptionHandlingEnum.Accumulate, true, true, "A")]
        [InlineData(true, ExceptionHandlingEnum.FireInstanceHandler | ExceptionHandlingEnum.FireStaticHandler | ExceptionHandlingEnum.ThrowException, true, true, "IST")]
        [InlineData(true, ExceptionHandlingEnum.Default, true, true, "AI")]
        [InlineData(true, ExceptionHandlingEnum.Default, false, false, "AT")]
        public void ErrorsAndWarningsAreRoutedByTheirHandlingMode(bool warning, ExceptionHandlingEnum mode, bool instance, bool statics, string outcome)
        {
            // Collects handler letters in the order the handlers are called.
            string seen = "";
            // A fresh factory on the same tree; the mode not set here stays at its default.
            var factory = new SAScpiFactory { ScpiTree = _Tree };
            if (warning)
                factory.WarningHandling = mode;
            else
                factory.ErrorHandling = mode;
            if (instance)
                factory.InstanceErrorHandler = factory.InstanceWarningHandler = e => seen += "I";
            try
            {
                if (statics)
                    SAScpiFactory.StaticErrorHandler = SAScpiFactory.StaticWarningHandler = e => seen += "S";
                factory.AddScpiFactoryObject("[:SENSe]:FREQuency:SPAN", new DoubleParameter(), true, false);
                // The same path again raises the "already added" error; the plain path instead
                // raises the ambiguous-mnemonic warning.
                factory.AddScpiFactoryObject(warning ? ":FREQuency:SPAN" : "[:SENSe]:FREQuency:SPAN", new DoubleParameter(), true, false);
            }
            catch (ArgumentException)
            {
                seen += "T";
            }
            finally
            {
                SAScpiFactory.StaticErrorHandler = SAScpiFactory.StaticWarningHandler = null;
            }

            // In Default mode the exception is kept, then goes to the instance handler if set,
            // otherwise the static one, and throws if neither is set.
            Assert.Equal(outcome, new string('A', factory.CummulativeExceptions.Length) + seen);
        }
    }
}
