/*
 * Exercises parameters whose value is an enum member. Members come from GuiName and ScpiName
 * attributes or from hand-built tables. The tests cover parsing by display name in any letter
 * case, stepping with and without wrap-around, disabled members and Preset, cloning, and the
 * two-state ready-made parameters. SwitchableTests covers a parameter that forwards every call to
 * one of several double children chosen by index, including its SCPI counterpart, which works
 * through a transaction. The attribute cache is a shared default instance, so the count test
 * clears it before relying on its counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Data;
using Keysight.SA.Data.CdfExtensions;
using Xunit;

namespace Keysight.SA.Data.Tests
{
    /// <summary>
    /// Test enum: the attributes supply display and SCPI names, and declaration order is the step
    /// order. The wrap-around rows rely on Normal being first and Average last.
    /// </summary>
    public enum Detector
    {
        [GuiName("Normal"), ScpiName("NORMal")] Normal,
        [GuiName("Pos Peak"), ScpiName("POSitive")] Peak,
        [GuiName("Sample"), ScpiName("SAMPle")] Sample,
        [GuiName("Average"), ScpiName("AVERage")] Average,
    }

    /// <summary>
    /// A long-backed enum with a value beyond the Int32 range; the cache test asks for Big's name.
    /// </summary>
    public enum WideValue : long
    {
        Small = 1,
        Big = 5000000000,
    }

    public class EnumTests
    {
        /// <summary>
        /// Builds an untyped EnumParameter over Detector. The tests show it starts at the first
        /// member, Normal.
        /// </summary>
        private static EnumParameter NewDetector()
        {
            return new EnumParameter(typeof(Detector), true, null);
        }

        // An enum setting built from the enum's attributes.
        [Fact]
        public void EnumParameterSetsParsesShowsAndStepsItsMembers()
        {
            var detector = NewDetector();
            Assert.Equal(Detector.Normal, detector.Value);
            Assert.Equal("Normal", detector.ToString());

            // Parsing matches display names in any letter case, including names with spaces. The
            // SCPI form is kept separately on the member info.
            detector.Parse("sample");
            Assert.Equal(Detector.Sample, detector.Value);
            detector.Parse("pos peak");
            Assert.Equal(Detector.Peak, detector.Value);
            Assert.Equal("Pos Peak", detector.ToString());
            Assert.Equal("POSitive", detector.Members[Detector.Peak].SCPIString);

            // From Peak, StepUp reaches Sample; two StepDowns lead back to Normal.
            detector.StepUp();
            Assert.Equal(Detector.Sample, detector.Value);
            detector.StepDown();
            detector.StepDown();
            Assert.Equal(Detector.Normal, detector.Value);
        }

        [Fact]
        public void ParsingATextThatIsNoMemberThrowsAndKeepsTheValue()
        {
            var detector = NewDetector();
            detector.Value = Detector.Sample;

            Assert.Throws<ArgumentException>(() => detector.Parse("Quasi Peak"));
            Assert.Equal(Detector.Sample, detector.Value);
        }

        /// <summary>
        /// Stepping off either end reaches the other end only with WrapAround. Otherwise the value
        /// stays put, so Average stepped up stays Average.
        /// </summary>
        [Theory]
        [InlineData(true, Detector.Average, true, Detector.Normal)]
        [InlineData(false, Detector.Average, true, Detector.Average)]
        [InlineData(true, Detector.Normal, false, Detector.Average)]
        [InlineData(false, Detector.Normal, false, Detector.Normal)]
        public void SteppingPastTheEndWrapsOnlyWithWrapAround(bool wrapAround, Detector start, bool up, Detector expected)
        {
            var detector = NewDetector();
            detector.WrapAround = wrapAround;
            detector.Value = start;

            if (up)
                detector.StepUp();
            else
                detector.StepDown();

            Assert.Equal(expected, detector.Value);
        }

        [Fact]
        public void ADisabledMemberIsRefusedWithItsMessageSkippedByStepsAndBackAfterPreset()
        {
            // The disabled member's message and status number travel in the InstrumentException
            // thrown on assignment. The value stays Normal, and IsValid reports false. Steps skip
            // the member both ways: Peak up reaches Average, and Average down returns to Peak.
            // Preset makes it enabled again.
            var detector = NewDetector();
            EnumMemberInfo sample = detector.Members[Detector.Sample];
            sample.Enabled = false;
            sample.DisabledErrorMessage = "Sample needs a wider span";
            sample.DisabledErrorNumber = ScpiStatusNumber.DataOutOfRange;

            var error = Assert.Throws<InstrumentException>(() => detector.Value = Detector.Sample);
            Assert.Equal(ScpiStatusNumber.DataOutOfRange, error.StatusNumber);
            Assert.Equal("Sample needs a wider span", error.Message);
            Assert.Equal(Detector.Normal, detector.Value);
            Assert.False(detector.IsValid(Detector.Sample));

            detector.Value = Detector.Peak;
            detector.StepUp();
            Assert.Equal(Detector.Average, detector.Value);
            detector.StepDown();
            Assert.Equal(Detector.Peak, detector.Value);

            detector.Preset();
            Assert.True(sample.Enabled);
            detector.Value = Detector.Sample;
            Assert.Equal(Detector.Sample, detector.Value);
        }

        [Fact]
        public void HandBuiltMembersFollowTheirOrderNamesAndEnabledState()
        {
            // The table replaces the members. Average comes first at order 0. Normal gets a
            // display name computed from its value. Sample is added disabled with a false default
            // state. Peak is added and then removed. Disabling Average on the old members has no
            // effect on the new table's entry, so Average can be assigned later.
            var detector = NewDetector();
            var table = new EnumMemberInfoHashtable();
            table.Add(new EnumMemberInfo(Detector.Average, "Avg", null, "AVERage", 0, true, true));
            table.AddMember(Detector.Normal, 1, value => "Dyn " + value, true);
            table.AddMember(Detector.Sample, null, false);
            table.AddMember(Detector.Peak, null);
            table.Remove(Detector.Peak);
            detector.Members[Detector.Average].Enabled = false;
            detector.Members = table;

            // The expected member order is Average, Normal, Sample, with Peak gone.
            Assert.Equal(new Enum[] { Detector.Average, Detector.Normal, Detector.Sample },
                table.GetEnumMemberInfo().Select(m => m.EnumValue).ToArray());
            Assert.False(table[Detector.Sample].Enabled);
            Assert.False(table[Detector.Sample].DefaultEnableState);
            Assert.Null(table[Detector.Peak]);
            Assert.Equal("Dyn Normal", table[Detector.Normal].DisplayName);
            // A member built without a SCPI name gets an empty SCPIString, and the constructor's
            // last argument sets Enabled.
            Assert.Equal("", new EnumMemberInfo(Detector.Peak, "Pos Peak", null, true).SCPIString);
            Assert.False(new EnumMemberInfo(Detector.Peak, "Pos Peak", null, false).Enabled);
            Assert.Throws<InstrumentException>(() => detector.Value = Detector.Sample);

            // From Average, one step reaches Normal, named by its get method. The next ends back
            // at Average, skipping the disabled Sample.
            detector.Value = Detector.Average;
            detector.StepUp();
            Assert.Equal("Dyn Normal", detector.ToString());
            detector.StepUp();
            Assert.Equal(Detector.Average, detector.Value);

            // Replacing the name method changes what Parse accepts at once: "normal now" now
            // selects Normal.
            table[Detector.Normal].DisplayNameGetMethod = value => "Normal now";
            detector.Parse("normal now");
            Assert.Equal(Detector.Normal, detector.Value);

            detector.Value = Detector.Average;
            // Assigning through the indexer replaces the member info, and disabling the new entry
            // makes assignment throw. Adding Peak through the non-generic IDictionary indexer
            // makes it assignable again, and its display name Pk is shown.
            table[Detector.Normal] = new EnumMemberInfo(Detector.Normal, "Norm", null, "NORMal", 1, true, true);
            table[Detector.Normal].Enabled = false;
            Assert.Throws<InstrumentException>(() => detector.Value = Detector.Normal);
            ((System.Collections.IDictionary)table)[Detector.Peak] = new EnumMemberInfo(Detector.Peak, "Pk", null, "POSitive", 3, true, true);
            detector.Value = Detector.Peak;
            Assert.Equal("Pk", detector.ToString());
        }

        [Fact]
        public void ASimilarParameterCopiesMembersDefaultAndValue()
        {
            // The clone carries the value and the default value. Only Sample's DefaultEnableState
            // was set false on the original, yet the clone's Sample comes out disabled and refuses
            // assignment.
            var detector = new EnumParameter<Detector>(true);
            detector.DefaultValue = Detector.Peak;
            detector.Value = Detector.Average;
            detector.Members[Detector.Sample].DefaultEnableState = false;

            var clone = (EnumParameter<Detector>)detector.CreateSimilarEnumParameter();

            Assert.Equal(Detector.Average, clone.Value);
            Assert.Equal(Detector.Peak, clone.DefaultValue);
            Assert.False(clone.Members[Detector.Sample].Enabled);
            Assert.Equal("Pos Peak", clone.Members[Detector.Peak].DisplayName);
            Assert.Throws<InstrumentException>(() => clone.Value = Detector.Sample);
        }

        /// <summary>
        /// Each row holds a fresh ready-made two-state parameter with the display names of its
        /// first and second state.
        /// </summary>
        public static IEnumerable<object[]> ReadyMade()
        {
            yield return new object[] { new OnOffParameter(), "Off", "On" };
            yield return new object[] { new SingleContParameter(), "Single", "Cont" };
            yield return new object[] { new AutoManParameter(), "Auto", "Man" };
            yield return new object[] { new ExpRepeatParameter(), "Exponential", "Repeat" };
        }

        [Theory]
        [MemberData(nameof(ReadyMade))]
        public void ReadyMadeTwoStateParametersShowTheirNamesAndToggle(EnumParameter parameter, string first, string second)
        {
            // Two StepUps return to the start, so these parameters wrap. After the parameter is
            // disabled, Preset restores the first state and sets Enabled back to true.
            Assert.Equal(first, parameter.ToString());
            parameter.StepUp();
            Assert.Equal(second, parameter.ToString());
            parameter.StepUp();
            Assert.Equal(first, parameter.ToString());
            parameter.Parse(second);
            Assert.Equal(second, parameter.ToString());
            parameter.Enabled = false;
            parameter.Preset();
            Assert.Equal(first, parameter.ToString());
            Assert.True(parameter.Enabled);
        }

        [Fact]
        public void AmplitudeUnitParameterRefusesDecibel()
        {
            // The default is dBm, and the relative Decibel unit is refused. Stepping up from dBm
            // goes to Watt, and "dBµV" parses to DecibelMicrovolt.
            var unit = new AmplitudeUnitParameter();
            Assert.Equal(AntennaAmplitudeUnit.DecibelMilliwatt, unit.Value);
            Assert.Equal("dBm", unit.ToString());

            Assert.Throws<InstrumentException>(() => unit.Value = AntennaAmplitudeUnit.Decibel);
            unit.StepUp();
            Assert.Equal(AntennaAmplitudeUnit.Watt, unit.Value);
            unit.Parse("dBµV");
            Assert.Equal(AntennaAmplitudeUnit.DecibelMicrovolt, unit.Value);
        }

        // The enum attribute cache.
        [Fact]
        public void EnumAttribCacheGivesGuiAndScpiNamesOfEnumValues()
        {
            // Entries give both names, the value and its integer form. A member without a SCPI
            // name gives null. A value outside the enum, 42, is named by its number. A long-backed
            // value past the Int32 range still resolves to its name.
            IEnumAttributeCache cache = EnumAttribCache.DefaultInstance;

            EnumValueAttributeEntry dbm = cache.GetEnumValueEntry(AntennaAmplitudeUnit.DecibelMilliwatt);
            Assert.Equal("dBm", dbm.GuiName);
            Assert.Equal("DBMw", dbm.ScpiName);
            Assert.Equal(AntennaAmplitudeUnit.DecibelMilliwatt, dbm.Value);
            Assert.Equal(0, dbm.ValueAsInt);

            // FilterType entries come back in value order, 0 to 3, with matching display and SCPI
            // names.
            EnumValueAttributeEntry[] filters = cache.GetEnumValueEntries(typeof(FilterType)).ToArray();
            Assert.Equal(new[] { "Off", "Normal", "CFilter", "RRC" }, filters.Select(e => e.GuiName));
            Assert.Equal(new[] { "OFF", "NORMal", "CFILter", "RRC" }, filters.Select(e => e.ScpiName));
            Assert.Equal(new[] { 0, 1, 2, 3 }, filters.Select(e => e.ValueAsInt));

            EnumValueAttributeEntry continuous = cache.GetEnumValueEntry(SingleCont.Continuous);
            Assert.Equal("Continuous", continuous.GuiName);
            Assert.Null(continuous.ScpiName);
            Assert.Equal("42", cache.GetEnumValueEntry((SingleCont)42).GuiName);
            Assert.Equal("Big", cache.GetEnumValueEntry(WideValue.Big).GuiName);
        }
    }

    public class SwitchableTests
    {
        /// <summary>
        /// Builds two children with different ranges and formats. Span runs 0..100 with one
        /// decimal, and ratio runs -1..1 with three decimals, starting at 0.5. The first child
        /// added is active at index 0.
        /// </summary>
        private static SwitchableParameter NewSwitchable(out DoubleParameter span, out DoubleParameter ratio)
        {
            span = new DoubleParameter { MinValue = 0, MaxValue = 100 };
            span.FormatString = "{0:F1}";
            ratio = new DoubleParameter { MinValue = -1, MaxValue = 1 };
            ratio.FormatString = "{0:F3}";
            ratio.Value = 0.5;
            var switchable = new SwitchableParameter();
            switchable.AddParameter(span);
            switchable.AddParameter(ratio);
            return switchable;
        }

        // Several double settings shown as one.
        [Fact]
        public void SwitchableParameterForwardsToTheActiveChild()
        {
            DoubleParameter span, ratio;
            var switchable = NewSwitchable(out span, out ratio);
            var events = new List<string>();
            switchable.ValueChanged += (s, e) => events.Add("value");
            switchable.MaxValueChanged += (s, e) => events.Add("max");
            switchable.FormattedValueChanged += (s, e) => events.Add("format");

            // Calls on the switchable act on the active child. 150 is clipped to span's maximum,
            // 100. After the switch, read, parse, step and MaxValue all act on ratio: StepUp takes
            // -0.25 to 0.75, a step of 1 here. Lowering MaxValue to 0.5 clamps ratio and leaves
            // span at 100.
            Assert.Equal(0, switchable.ActiveParameterIndex);
            switchable.Value = 150;
            Assert.Equal(100.0, span.Value);
            Assert.Equal(100.0, switchable.MaxValue);
            Assert.Equal(span.ToString(), switchable.ToString());

            switchable.ActiveParameterIndex = 1;
            Assert.Equal(0.5, switchable.Value);
            Assert.Equal(-1.0, switchable.MinValue);
            Assert.Equal(ratio.ToString(), switchable.ToString());
            Assert.NotEqual(span.ToString(), switchable.ToString());
            switchable.Parse("-0.25");
            Assert.Equal(-0.25, ratio.Value);
            switchable.StepUp();
            Assert.Equal(0.75, ratio.Value);
            switchable.MaxValue = 0.5;
            Assert.Equal(0.5, ratio.Value);
            Assert.Equal(100.0, span.Value);

            // Events from the inactive span are not passed on. Those from the active ratio raise
            // the switchable's value, max and formatted-value events. Distinct and OrderBy make
            // the check independent of event count and order.
            events.Clear();
            span.Value = 3;
            span.MaxValue = 50;
            Assert.DoesNotContain("value", events);
            Assert.DoesNotContain("max", events);
            ratio.Value = 0.125;
            ratio.MaxValue = 0.25;
            Assert.Equal(new[] { "format", "max", "value" }, events.Distinct().OrderBy(e => e));
        }

        [Fact]
        public void AnActiveIndexWithoutAChildIsRefused()
        {
            var switchable = new SwitchableParameter();
            // With no child the index is -1 and no index is accepted; with one child only index 0
            // is.
            Assert.Equal(-1, switchable.ActiveParameterIndex);
            Assert.Throws<ArgumentOutOfRangeException>(() => switchable.ActiveParameterIndex = 0);
            switchable.AddParameter(new DoubleParameter());
            Assert.Throws<ArgumentOutOfRangeException>(() => switchable.ActiveParameterIndex = 1);
        }

        [Fact]
        public void SwitchableScpiParameterHandsTheValueToTheActiveChildsElement()
        {
            DoubleParameter span, ratio;
            var switchable = NewSwitchable(out span, out ratio);
            switchable.ActiveParameterIndex = 1;
            var scpi = (SwitchableScpiParameter)switchable.CreateScpiParameter();

            // The transaction is committed before each check. "250 M" reads M as the SCPI milli
            // suffix, giving 0.25 on the active ratio while span stays 0. After the switchable
            // moves to index 0, the SCPI object reports the same index, and MAX sets span to its
            // maximum, 100. Non-numeric text throws InstrumentException.
            var transaction = new ScpiTransaction();
            scpi.Parse(new ScpiReader("250 M"), transaction);
            transaction.Commit();
            Assert.Equal(0.25, ratio.Value);
            Assert.Equal(0.0, span.Value);
            Assert.Equal("0.25", scpi.FormatResponse(switchable.Value));

            switchable.ActiveParameterIndex = 0;
            Assert.Equal(0, scpi.ActiveParameterIndex);
            scpi.Parse(new ScpiReader("MAX"), transaction);
            transaction.Commit();
            Assert.Equal(100.0, span.Value);
            Assert.Throws<InstrumentException>(() => scpi.Parse(new ScpiReader("ten"), transaction));
        }
    }

    public class EnumAttribCacheCountTests
    {
        [Fact]
        public void PreloadFillsTheCacheAndClearEmptiesIt()
        {
            IEnumAttributeCache cache = EnumAttribCache.DefaultInstance;
            // Clears the shared default cache first, since other tests fill it too.
            cache.Clear();
            Assert.Equal(0, cache.Count);

            // Preloading two enum types plus string adds two entries, so non-enum types are
            // skipped. Preloading an assembly makes the count equal to the number of enum types it
            // defines. A lookup of a type not yet loaded adds one more entry. After Clear, a
            // single lookup loads its type again, leaving one entry.
            cache.PreloadEnumTypes(new[] { typeof(FilterType), typeof(DecibelUnit), typeof(string) });
            Assert.Equal(2, cache.Count);
            cache.PreloadEnumTypes(typeof(EnumParameter).Assembly);
            int count = cache.Count;
            Assert.Equal(typeof(EnumParameter).Assembly.DefinedTypes.Count(t => t.IsEnum), count);
            cache.GetEnumValueEntry(Detector.Peak);
            Assert.Equal(count + 1, cache.Count);

            cache.Clear();
            Assert.Equal(0, cache.Count);
            Assert.Equal("NORMal", cache.GetEnumValueEntry(FilterType.Normal).ScpiName);
            Assert.Equal(1, cache.Count);
        }
    }
}
