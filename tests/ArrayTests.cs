/*
 * Tests the parameter arrays: limits, default, key and save-recall type set on an array must reach
 * every element, including elements added by a later resize, and Preset and
 * CreateSimilarParameterArray must carry them over. Other tests register arrays through
 * ScpiExtender with Build and then drive them with SCPI text through Run, where the numeric header
 * suffix picks the element. Build must come before Run in a test, since both use the same _Tree,
 * and errors land in _Session's queue for ReadError.
 */
using System;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.AppCommon;
using Keysight.SA.Data;
using Xunit;

namespace Keysight.SA.Data.Tests
{
    public class ArrayTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test starts with an empty tree
        /// and a session with no queued errors.
        /// </summary>
        private readonly ScpiTree _Tree = new ScpiTree();
        private readonly SessionId _Session = new SessionId("test");

        /// <summary>
        /// Limits and default set on the array reach the existing elements and, after a resize, the
        /// new ones; elements keep their values within the limits; Preset and the clone follow.
        /// </summary>
        private static void CheckNumericArray<TVal>(INumericParameterArray<TVal> array, Type elementType, TVal min, TVal max, TVal def, TVal above)
            where TVal : struct, IComparable, IFormattable, IComparable<TVal>, IEquatable<TVal>
        {
            // Two elements exist before any limit is set, so the asserts at the end of this block
            // prove that setting MaximumValue clamps an element that already holds a value: for
            // doubles 50 becomes 10, for ints 9 becomes 5.
            array.Size = 2;
            var first = (INumericParameter<TVal>)array[0];
            first.Value = above;
            array.MaximumValue = max;
            array.MinimumValue = min;
            array.DefaultValue = def;
            Assert.Equal(max, first.Value);
            Assert.Equal(def, first.DefaultValue);

            // After the resize the loop demands min, max and the default as value on all three
            // elements, including index 0, which read max just before.
            array.Size = 3;
            foreach (INumericParameter<TVal> element in array)
            {
                Assert.IsType(elementType, element);
                Assert.Equal(new[] { min, max, def }, new[] { element.MinValue, element.MaxValue, element.Value });
            }
            // The value is set above the limit again, and Preset must then bring it back to the
            // default: for doubles 50 is clamped to 10, then reset to 4.
            var second = (INumericParameter<TVal>)array[1];
            second.Value = above;
            Assert.Equal(max, second.Value);
            array.Preset();
            Assert.Equal(def, second.Value);

            // The clone must be of the same concrete type and size, and its newest element must
            // have the shared limits and hold the default.
            var clone = (INumericParameterArray<TVal>)array.CreateSimilarParameterArray();
            Assert.IsType(array.GetType(), clone);
            Assert.Equal(3, clone.Size);
            var last = (INumericParameter<TVal>)clone[2];
            Assert.Equal(new[] { min, max, def }, new[] { last.MinValue, last.MaxValue, last.DefaultValue });
            Assert.Equal(def, last.Value);
        }

        [Theory]
        [InlineData(typeof(DoubleParameterArray), typeof(DoubleParameter))]
        [InlineData(typeof(AmplitudeParameterArray), typeof(AmplitudeParameter))]
        [InlineData(typeof(FrequencyParameterArray), typeof(FrequencyParameter))]
        [InlineData(typeof(MarkerYParameterArray), typeof(MarkerYParameter))]
        [InlineData(typeof(TimeParameterArray), typeof(TimeParameter))]
        [InlineData(typeof(TimeFreqParameterArray), typeof(TimeFreqParameter))]
        [InlineData(typeof(RelativeAmplitudeParameterArray), typeof(RelativeAmplitudeParameter))]
        [InlineData(typeof(IntParameterArray), typeof(IntParameter))]
        public void NumericArraysKeepEveryElementWithinTheSharedLimitsAndDefault(Type arrayType, Type elementType)
        {
            // Every array type listed must have a public parameterless constructor; all but
            // IntParameterArray are cast to DoubleParameterArray, so they must derive from it.
            object array = Activator.CreateInstance(arrayType);
            if (array is IntParameterArray)
                CheckNumericArray((IntParameterArray)array, elementType, 1, 5, 3, 9);
            else
                CheckNumericArray((DoubleParameterArray)array, elementType, -10.0, 10.0, 4.0, 50.0);
        }

        [Fact]
        public void BooleanAndListArraysPresetTheirElementsToTheSharedDefault()
        {
            var flags = new BooleanParameterArray { Size = 2 };
            // Setting DefaultValue leaves the element at false; only Preset applies the new
            // default.
            flags.DefaultValue = true;
            IBooleanParameter flag = flags[1];
            Assert.False(flag.Value);
            flags.Preset();
            Assert.True(flag.Value);
            var flagsClone = (BooleanParameterArray)flags.CreateSimilarParameterArray();
            Assert.True(flagsClone[1].DefaultValue);
            Assert.True(flagsClone[1].Value);

            var lists = new ListParameterArray { Size = 2 };
            // The last assert compares the ListValue defaults with Equals, not by reference.
            lists.DefaultValue = new ListValue(new double[] { 1, 2 });
            lists.Preset();
            IListParameter list = lists[1];
            Assert.Equal(new double[] { 1, 2 }, (double[])list.Value.ToArray());
            Assert.Equal(lists.DefaultValue, ((ListParameterArray)lists.CreateSimilarParameterArray())[1].DefaultValue);
        }

        [Fact]
        public void EnumArraysShareTheirMemberTableAndWrapAsTheArraySays()
        {
            // The second argument is false for plain and true for typed; the last asserts show
            // only typed moving from Continuous to Single on StepUp, while plain stays at
            // Continuous.
            EnumParameterArray plain = EnumParameterArray.EasyCreateEnumParameterArray(SingleCont.Continuous, false);
            EnumParameterArray<SingleCont> typed = EnumParameterArray<SingleCont>.EasyCreateEnumParameterArray(SingleCont.Continuous, true);
            foreach (EnumParameterArray array in new[] { plain, typed })
            {
                array.Size = 2;
                Assert.Equal(SingleCont.Continuous, array[1].Value);
                array.Preset();
                // Assert.Same requires the element to hold the very member table object of its
                // array, not a copy.
                Assert.Same(array.Members, array[1].Members);
                Assert.Equal(SingleCont.Continuous, array[1].Value);
                var clone = (EnumParameterArray)array.CreateSimilarParameterArray();
                Assert.IsType(array.GetType(), clone);
                // Size and default are compared in one object array; the boxed 2 equals clone.Size
                // only if Size is an int.
                Assert.Equal(new object[] { 2, SingleCont.Continuous }, new object[] { clone.Size, clone.DefaultValue });
                Assert.Same(clone.Members, clone[1].Members);
                Assert.Equal(2, clone.Members.GetEnumMemberInfo().Length);
            }
            IEnumParameter<SingleCont> element = typed[0];
            element.StepUp();
            plain[0].StepUp();
            Assert.Equal(SingleCont.Single, element.Value);
            Assert.Equal(SingleCont.Continuous, plain[0].Value);
        }

        [Fact]
        public void SwitchableArrayReachesTheActiveParameterOfEachElement()
        {
            var array = new SwitchableParameterArray { Size = 2 };
            foreach (SwitchableParameter element in array)
            {
                // Each element gets two parameters; the asserts read only ActiveParameter, so the
                // array-wide MaximumValue and DefaultValue must reach whichever of them is active.
                element.AddParameter(new DoubleParameter());
                element.AddParameter(new TimeParameter());
            }
            array.MaximumValue = 10;
            array.DefaultValue = 4;
            ISwitchableParameter second = array[1];
            // 50 is above the array maximum of 10, so the active parameter holds 10 until Preset
            // sets the default 4.
            second.Value = 50;
            Assert.Equal(10.0, second.ActiveParameter.Value);
            array.Preset();
            Assert.Equal(4.0, second.ActiveParameter.Value);
        }

        [Fact]
        public void KeyNamesEachElementByIndexAndSaveRecallTypeIsShared()
        {
            var array = new DoubleParameterArray { Size = 3 };
            // Setting Key names every element by its index, and an element added by a later resize
            // gets the next name, Trace[3].
            array.Key = "Trace";
            Assert.Equal(new[] { "Trace[0]", "Trace[1]", "Trace[2]" }, Array.ConvertAll(array.Value.ToArray(), e => ((IParameter)e).Key));
            array.Size = 4;
            Assert.Equal("Trace[3]", array[3].Key);
            // SaveRecallType flows both ways: one element's value is read back from the array, and
            // the array's value reaches element 0.
            array[2].SaveRecallType = 7;
            Assert.Equal(7, array.SaveRecallType);
            array.SaveRecallType = 9;
            Assert.Equal(9, array[0].SaveRecallType);
        }

        [Fact]
        public void ArraysAreSetAndQueriedByNumericSuffix()
        {
            var levels = new DoubleParameterArray { Size = 4 };
            levels.MaximumValue = 10;
            var modes = EnumParameterArray.EasyCreateEnumParameterArray(SingleCont.Continuous, false);
            modes.Size = 4;
            // With the suffix range <4>, suffixes 1 to 4 pick indexes 0 to 3, so TRAC3 sets
            // levels[2] and TRAC2 sets modes[1].
            Build(levels, ":TRACe<4>:LEVel", modes, ":TRACe<4>:MODE");
            int changes = 0;
            levels[2].ValueChanged += (s, e) => changes++;

            // Commands alone give an empty response; the change counter on levels[2] must rise
            // exactly once.
            Assert.Equal("", Run(":TRAC3:LEV 2.5;:TRAC2:MODE SINGLE"));
            Assert.Equal(new[] { 0, 0, 2.5, 0 }, Array.ConvertAll(levels.Value.ToArray(), e => ((IDoubleParameter)e).Value));
            Assert.Equal(1, changes);
            Assert.Equal(SingleCont.Single, modes[1].Value);
            // The answers in order: 2.5, the array maximum 10, 2.5 again to show the MAX query
            // changed nothing, 0 for the untouched TRAC1, and S for the mode set to Single.
            Assert.Equal("2.5;10;2.5;0;S", Run(":TRAC3:LEV?;:TRAC3:LEV? MAX;:TRAC3:LEV?;:TRAC1:LEV?;:TRAC2:MODE?"));
            Assert.Equal("0,\"No error\"", _Session.ReadError());
        }

        private sealed class LiveLevels : DoubleParameterArray
        {
            /// <summary>
            /// Every element's live query answers NaN.
            /// </summary>
            protected override object QueryCallback(int index) { return double.NaN; }
        }

        [Fact]
        public void ALiveQueryResultThatIsRefusedLeavesLaterChangesHeard()
        {
            var levels = new LiveLevels { Size = 2 };
            var first = (DoubleParameter)levels[0];
            // SilentSync is set on the first element only, before the query; after the query meets
            // the callback's NaN, a plain set to 3 must still raise ValueChanged once.
            first.DynamicGetSyncBehavior = SyncOnQuery.SilentSync;
            Build(levels, ":TRACe<2>:LEVel");
            int changes = 0;
            first.ValueChanged += (s, e) => changes++;

            Run(":TRAC1:LEV?");
            first.Value = 3;
            Assert.Equal(1, changes);
        }

        [Fact]
        public void ZeroBasedSuffixMapsZeroToTheFirstElementAndRangeIsChecked()
        {
            var counts = new IntParameterArray { Size = 3 };
            // <0,2> gives suffixes 0 to 2, mapped to indexes 0 to 2; the response 7;0 is the value
            // just set on ZONE0 and the untouched ZONE2.
            Build(counts, ":ZONE<0,2>:COUNt");

            Assert.Equal("7;0", Run(":ZONE0:COUN 7;:ZONE0:COUN?;:ZONE2:COUN?"));
            Assert.Equal(7, counts[0].Value);
            // ZONE3 lies outside 0 to 2, so the command queues error -114 instead of reaching an
            // element.
            Run(":ZONE3:COUN 1");
            Assert.Equal("-114,\"Header suffix out of range\"", _Session.ReadError());
        }

        [Fact]
        public void DisabledElementRefusesWithItsOwnError()
        {
            var levels = new DoubleParameterArray { Size = 3 };
            Build(levels, ":TRACe<3>:LEVel");
            // The disabled element ignores its command and keeps 0 while the next command in the
            // run still sets TRAC3; the queued error is -222, the SCPI code for data out of range,
            // carrying the element's own message.
            levels[1].Enabled = false;
            levels[1].DisabledErrorMessage = "Trace 2 is off";
            levels[1].DisabledErrorNumber = ScpiStatusNumber.DataOutOfRange;

            Run(":TRAC2:LEV 5");
            Run(":TRAC3:LEV 5");
            Assert.Equal(0.0, levels[1].Value);
            Assert.Equal(5.0, levels[2].Value);
            Assert.Equal("-222,\"Trace 2 is off\"", _Session.ReadError());
        }

        /// <summary>Registers each array as command and query on its string and builds the tree.</summary>
        private void Build(params object[] arraysAndStrings)
        {
            // The arguments alternate array and SCPI string, each string registered as both
            // command and query; an odd count throws IndexOutOfRangeException at i + 1. Adding the
            // extender to a factory that holds _Tree fills that tree, with ThrowException handling
            // set for errors and warnings.
            var extender = new ScpiExtender();
            for (int i = 0; i < arraysAndStrings.Length; i += 2)
            {
                extender.SetArrayScpiCommand((IParameterArray)arraysAndStrings[i], (string)arraysAndStrings[i + 1]);
                extender.SetArrayScpiQuery((IParameterArray)arraysAndStrings[i], (string)arraysAndStrings[i + 1]);
            }
            var factory = new SAScpiFactory { ScpiTree = _Tree, GroupName = "test", ErrorHandling = ExceptionHandlingEnum.ThrowException, WarningHandling = ExceptionHandlingEnum.ThrowException };
            factory.AddScpiExtender(extender);
        }

        private string Run(string message)
        {
            // Returns the response text; errors raised by the message are read from _Session
            // afterwards.
            return ScpiMessageRunner.Run(_Tree, _Session, message);
        }
    }
}
