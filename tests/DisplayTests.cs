/*
 * Checks how parameters turn entered text into a value in their internal unit, and how they turn
 * that value back into display text. A kind key picks a fresh parameter, so one theory table can
 * cover several parameter types. Most tests set a value or parse text, then read Value, ToString
 * or FormatValue. They cover the FormattedValueChanged event, time/frequency values that switch
 * unit, amplitude units with and without an impedance, and the static linear and nonlinear
 * amplitude conversion helpers. Each test builds its own parameters.
 */
using System;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Xunit;

namespace Keysight.SA.Data.Tests
{
    /// <summary>
    /// Display and entry: text to value and back through the parameters' adapters, quantities,
    /// amplitude units and the amplitude conversion helpers.
    /// </summary>
    public class DisplayTests
    {
        /// <summary>
        /// The dBµV reading of 0 dBm into 50 Ohm. 1 mW into 50 Ohm gives sqrt(0.001 × 50) ≈ 0.2236
        /// V, and 20·log10(223607 µV) ≈ 106.99. It serves the dBµV and dBµV/m rows and the composed
        /// conversion check at the end.
        /// </summary>
        private const double Ohm50Dbuv = 106.98970004336019;

        /// <summary>
        /// Maps a kind key from the InlineData rows to a new parameter. A key with extra words also
        /// presets the internal unit or a 50 Ohm impedance. An unknown key throws
        /// ArgumentException, so a mistyped row fails instead of testing some other type.
        /// </summary>
        private static IParameter Create(string kind)
        {
            switch (kind)
            {
                case "double": return new DoubleParameter();
                case "int": return new IntParameter();
                case "freq": return new FrequencyParameter();
                case "time": return new TimeParameter();
                case "timefreq": return new TimeFreqParameter();
                // Same class as the plain timefreq row, but storing hertz, so "2 kHz" is expected
                // to become 2000 rather than a time in seconds.
                case "timefreq Hz": return new TimeFreqParameter { InternalUnit = TimeFrequencyUnit.Hertz };
                case "amp": return new AmplitudeParameter();
                // Units such as V or dBµV relate to dBm only through an impedance, so rows that
                // parse such units use this kind.
                case "amp 50 Ohm": return new AmplitudeParameter { Impedance = Ohms(50) };
                case "rel": return new RelativeAmplitudeParameter();
                default: throw new ArgumentException(kind);
            }
        }

        /// <summary>
        /// The impedance is its own parameter object rather than a number, so later tests can
        /// change its Value and watch the owning amplitude react.
        /// </summary>
        private static ImpedanceParameter Ohms(double value)
        {
            return new ImpedanceParameter { Value = value };
        }

        #region Parsing

        /// <summary>
        /// Worked rows. "2.5G" on a plain double reads G as 1e9. "1 mW" is 0 dBm, and a bare "-7"
        /// is taken as dBm. "100 mV" into 50 Ohm is 0.01 / 50 = 0.2 mW, and 10·log10(0.2) ≈ -6.99
        /// dBm. "106.99 dBµV" is just above the 106.9897 of 0 dBm, so it gives about 0.0003 dBm.
        /// The comparison is to six decimals.
        /// </summary>
        [Theory]
        [InlineData("double", "2.5G", 2.5e9)]
        [InlineData("double", "1.5E3", 1500)]
        [InlineData("int", "5k", 5000)]
        [InlineData("freq", "1.5 GHz", 1.5e9)]
        [InlineData("time", "10 ms", 0.01)]
        [InlineData("timefreq", "5 ms", 0.005)]
        [InlineData("timefreq Hz", "2 kHz", 2000)]
        [InlineData("amp", "-10 dBm", -10)]
        [InlineData("amp", "1 mW", 0)]
        [InlineData("amp", "-7", -7)]
        [InlineData("amp 50 Ohm", "100 mV", -6.9897000433601875)]
        [InlineData("amp 50 Ohm", "106.99 dBµV", 0.00029996)]
        [InlineData("rel", "-3.5 dB", -3.5)]
        public void EnteredTextSetsTheValueInTheInternalUnit(string kind, string text, double expected)
        {
            IParameter parameter = Create(kind);

            // Assigning FormattedValue is the entry path under test; the assertion reads back the
            // stored internal value, not the display text.
            parameter.FormattedValue = text;

            Assert.Equal(expected, Convert.ToDouble(parameter.Value), 6);
        }

        /// <summary>
        /// Covers non-numeric text, an unknown unit, and an SI prefix on a decibel unit (k on dBm).
        /// Each must make Parse throw FormatException.
        /// </summary>
        [Theory]
        [InlineData("double", "abc")]
        [InlineData("amp", "-10 parsecs")]
        [InlineData("amp", "-10 kdBm")]
        [InlineData("rel", "junk")]
        public void TextThatCannotBeReadIsRefusedAndTheValueKept(string kind, string text)
        {
            IParameter parameter = Create(kind);
            // A known value set first lets the last assertion prove that a failed Parse leaves
            // Value untouched.
            parameter.Value = 1.0;

            Assert.Throws<FormatException>(() => parameter.Parse(text));
            Assert.Equal(1.0, Convert.ToDouble(parameter.Value));
        }

        #endregion

        #region Formatting

        /// <summary>
        /// Each format is checked twice: through FormatValue with an explicit string, and through
        /// FormatString plus ToString, so both paths must agree. From 1234.5678: F2 rounds to two
        /// decimals. I4 gives four significant digits with an SI prefix after a space (1.235 k),
        /// and A3 gives three (1.23 k). D rounds to a whole number, 1235, and D6 pads that to six
        /// digits.
        /// </summary>
        [Theory]
        [InlineData("F2", "1234.57")]
        [InlineData("I4", "1.235 k")]
        [InlineData("A3", "1.23 k")]
        [InlineData("D", "1235")]
        [InlineData("D6", "001235")]
        public void DoubleIsShownInEachFormatWithItsDigits(string format, string expected)
        {
            var parameter = new DoubleParameter { Value = 1234.5678 };

            Assert.Equal(expected, parameter.FormatValue("{0:" + format + "}"));
            parameter.FormatString = "{0:" + format + "}";
            Assert.Equal(expected, parameter.ToString());
        }

        /// <summary>
        /// The unit after the braces chooses the display unit for 1.5e9 Hz. A5 with GHz gives
        /// 1.5000 GHz, and I4 with Hz scales itself to 1.500 GHz. F3 and D keep MHz, giving
        /// 1500.000 and 1500. The last assertion shows FormatString is stored exactly as assigned.
        /// </summary>
        [Theory]
        [InlineData("{0:A5}GHz", "1.5000 GHz")]
        [InlineData("{0:I4}Hz", "1.500 GHz")]
        [InlineData("{0:F3}MHz", "1500.000 MHz")]
        [InlineData("{0:D}MHz", "1500 MHz")]
        public void FrequencyIsShownInTheFormatAndUnitOfTheFormatString(string formatString, string expected)
        {
            var frequency = new FrequencyParameter { Value = 1.5e9 };

            Assert.Equal(expected, frequency.FormatValue(formatString));
            frequency.FormatString = formatString;
            Assert.Equal(expected, frequency.ToString());
            Assert.Equal(formatString, frequency.FormatString);
        }

        [Fact]
        public void FrequencyShowsGigahertzByDefaultAndRefusesAForeignUnit()
        {
            var frequency = new FrequencyParameter { Value = 1.5e9 };

            Assert.Equal("{0:A5}GHz", frequency.FormatString);
            // Seconds are not a frequency unit, so the setter throws ArgumentException, and the
            // default GHz format string stays in place.
            Assert.Throws<ArgumentException>(() => frequency.FormatString = "{0:F2}s");
            Assert.Equal("{0:A5}GHz", frequency.FormatString);
        }

        /// <summary>
        /// NanAllowed is set before Value so NaN can be stored. NaN then shows as three dashes, and
        /// FormatValue still appends the unit after them.
        /// </summary>
        [Fact]
        public void NanIsShownAsDashes()
        {
            var number = new DoubleParameter { NanAllowed = true, Value = double.NaN };
            var frequency = new FrequencyParameter { NanAllowed = true, Value = double.NaN };

            Assert.Equal("---", number.ToString());
            Assert.Equal("---", frequency.ToString());
            Assert.Equal("--- MHz", frequency.FormatValue("{0:F2}MHz"));
        }

        /// <summary>
        /// 3e9 lies beyond the Int32 range; the D format is expected to print the full whole number
        /// all the same, and to show NaN as dashes too.
        /// </summary>
        [Fact]
        public void WholeNumberFormatShowsNanAndNumbersPastTheIntRange()
        {
            Assert.Equal("---", new DoubleParameter { NanAllowed = true, Value = double.NaN }.FormatValue("{0:D}"));
            Assert.Equal("3000000000 Hz", new FrequencyParameter { Value = 3e9 }.FormatValue("{0:D}Hz"));
        }

        /// <summary>
        /// The suffix joins after a space with an I-format prefix, but directly after an A-format
        /// prefix. With SuppressUnitDisplay, the unit text is dropped even when the format string
        /// names MHz. TrimEnd allows for trailing blanks left where the unit would be.
        /// </summary>
        [Fact]
        public void SuffixIsAppendedAndTheUnitCanBeHidden()
        {
            var number = new DoubleParameter { Value = 1500, FormattedValueSuffix = "xyz" };
            var frequency = new FrequencyParameter { Value = 1.5e9 };

            Assert.Equal("1.500 k xyz", number.FormatValue("{0:I4}"));
            Assert.Equal("1.500 kxyz", number.FormatValue("{0:A4}"));
            frequency.SuppressUnitDisplay = true;
            Assert.Equal("1.5000", frequency.ToString().TrimEnd());
            Assert.Equal("1500.00", frequency.FormatValue("{0:F2}MHz"));
        }

        [Fact]
        public void FormattedValueChangesOnValueFormatUnitAndUnitDisplay()
        {
            var frequency = new FrequencyParameter();
            int raised = 0;
            frequency.FormattedValueChanged += (s, e) => raised++;

            // Assigning the same 2e6 twice raises the event once, so only a real change counts.
            // Each later FormatString change adds one, and so does turning on SuppressUnitDisplay.
            // After the switch from GHz to MHz, the F1 digits apply in MHz.
            frequency.Value = 2e6;
            frequency.Value = 2e6;
            Assert.Equal(1, raised);
            frequency.FormatString = "{0:F1}GHz";
            Assert.Equal(2, raised);
            frequency.FormatString = "{0:F1}MHz";
            Assert.Equal(3, raised);
            Assert.Equal("2.0 MHz", frequency.ToString());
            frequency.SuppressUnitDisplay = true;
            Assert.Equal(4, raised);
        }

        #endregion

        #region Quantities

        /// <summary>
        /// Values are held in base units, so 2 us becomes 2e-6 s, while display picks a prefixed
        /// unit. The expected strings show each quantity's default digits: two decimals for
        /// frequency and time, three for impedance, four for relative dB.
        /// </summary>
        [Fact]
        public void QuantitiesKeepTheirBaseUnitAndShowTheirOwn()
        {
            var frequency = new FrequencyParameter();
            frequency.Parse("100 kHz");
            var time = new TimeParameter();
            time.Parse("2 us");
            var impedance = Ohms(50);
            var relative = new RelativeAmplitudeParameter();
            relative.Parse("-3 dB");

            Assert.Equal("100.00 kHz", frequency.ToString());
            Assert.Equal(2e-6, time.Value, 12);
            Assert.Equal("2.00 µs", time.ToString());
            Assert.Equal("50.000 Ohm", impedance.ToString());
            Assert.Equal("-3.0000 dB", relative.ToString());
        }

        [Fact]
        public void TimeFreqSwitchesUnitWithItsOwnAccuracyAndPrecision()
        {
            // TimeFreqParameter keeps separate accuracy settings for time mode and frequency mode.
            // With three fixed digits for time, 0.0123456 s is rounded to 0.012 on assignment and
            // shown as 12.0 ms.
            var timeFreq = new TimeFreqParameter
            {
                TimeAccuracy = new FixedAccuracy(3),
                FrequencyAccuracy = new FixedAccuracy(0),
            };
            timeFreq.Value = 0.0123456;
            Assert.Equal(0.012, timeFreq.Value);
            Assert.Equal("12.0 ms", timeFreq.ToString());
            Type unitTypeSeen = null;
            // Reads UnitType inside the handler, so the check proves the element has already
            // switched to FrequencyUnit when it raises UnitTypeChanged.
            timeFreq.DataElement.UnitTypeChanged += (s, e) => unitTypeSeen = timeFreq.DataElement.UnitType;

            timeFreq.InternalUnit = TimeFrequencyUnit.Hertz;
            Assert.Equal(typeof(FrequencyUnit), unitTypeSeen);
            int raised = 0;
            timeFreq.FormattedValueChanged += (s, e) => raised++;
            // Two changes of the formatting adapter's unit are expected to raise
            // FormattedValueChanged twice.
            timeFreq.FormattingUIAdapter.Unit = FrequencyUnit.kHz;
            timeFreq.FormattingUIAdapter.Unit = FrequencyUnit.Hertz;
            Assert.Equal(2, raised);
            // With frequency accuracy 0 and precision 1, 2.4 Hz is stored as 2.0. The A3 format
            // shows three significant digits, 2.00 Hz, and the format string now names Hz.
            timeFreq.FrequencyPrecision = new FixedAccuracy(1);
            timeFreq.Value = 2.4;
            Assert.Equal(2.0, timeFreq.Value);
            Assert.Equal("2.00 Hz", timeFreq.ToString());
            Assert.Equal("{0:A3}Hz", timeFreq.FormatString);

            // Naming seconds in the format string switches the internal unit back to Second. After
            // that, the time accuracy again rounds 0.0123456 to 0.012.
            timeFreq.FormatString = "{0:A3}s";
            timeFreq.Value = 0.0123456;
            Assert.Equal(TimeFrequencyUnit.Second, timeFreq.InternalUnit);
            Assert.Equal(0.012, timeFreq.Value);
        }

        #endregion

        #region Amplitude

        /// <summary>
        /// Every row starts from 0 dBm = 1 mW into 50 Ohm. V = sqrt(0.001·50) ≈ 0.2236, and I =
        /// V/50 ≈ 0.00447 A. dBmV = 20·log10(223.6) ≈ 46.99 and dBmA = 20·log10(4.472) ≈ 13.01,
        /// with dBµA adding 60. dBpW is 90 and dBµW is 30. The per-meter and per-MHz rows expect
        /// the same numbers as their plain voltage units.
        /// </summary>
        [Theory]
        [InlineData(AntennaAmplitudeUnit.DecibelMilliwatt, 0)]
        [InlineData(AntennaAmplitudeUnit.Watt, 0.001)]
        [InlineData(AntennaAmplitudeUnit.Volt, 0.22360679774997896)]
        [InlineData(AntennaAmplitudeUnit.Ampere, 0.0044721359549995798)]
        [InlineData(AntennaAmplitudeUnit.DecibelMillivolt, 46.989700043360187)]
        [InlineData(AntennaAmplitudeUnit.DecibelMicrovolt, Ohm50Dbuv)]
        [InlineData(AntennaAmplitudeUnit.DecibelMilliampere, 13.010299956639813)]
        [InlineData(AntennaAmplitudeUnit.DecibelMicroampere, 73.010299956639813)]
        [InlineData(AntennaAmplitudeUnit.DecibelPicowatt, 90)]
        [InlineData(AntennaAmplitudeUnit.DecibelMicrowatt, 30)]
        [InlineData(AntennaAmplitudeUnit.DecibelMicrovoltPerMeter, Ohm50Dbuv)]
        [InlineData(AntennaAmplitudeUnit.DecibelMillivoltPerMHz, 46.989700043360187)]
        public void AmplitudeConvertsZeroDbmInto50OhmToEachUnitAndBack(AntennaAmplitudeUnit unit, double expected)
        {
            var amplitude = new AmplitudeParameter { Impedance = Ohms(50), Value = 0 };

            Assert.Equal(expected, amplitude.GetValue(unit), 9);
            // Setting a different value first makes the second SetValue a real change, so the
            // round trip back to 0 dBm goes through conversion rather than a no-op.
            amplitude.SetValue(unit, expected * 10 + 1);
            amplitude.SetValue(unit, expected);
            Assert.Equal(0, amplitude.Value, 6);
        }

        [Fact]
        public void AmplitudeShowsItsDbmValueInTheUnitOfTheFormatString()
        {
            // The default display is watts with five significant digits. Raising the impedance to
            // 75 Ohm changes the voltage of the same 0 dBm to sqrt(0.001·75) ≈ 273.86 mV, so the
            // display reads the impedance's current Value.
            var amplitude = new AmplitudeParameter { Impedance = Ohms(50), Value = 0 };

            Assert.Equal("1.0000 mW", amplitude.ToString());
            Assert.Equal("223.61 mV", amplitude.FormatValue("{0:A5}V"));
            Assert.Equal("106.99 dBµV", amplitude.FormatValue("{0:F2}dBµV"));
            amplitude.Impedance.Value = 75;
            Assert.Equal("273.86 mV", amplitude.FormatValue("{0:A5}V"));
        }

        [Fact]
        public void UnitNeedingAnImpedanceIsRefusedWithoutOne()
        {
            // Without an impedance, each voltage path fails its own way. Parse throws
            // InstrumentException with ExecClrTabError. SetValue and GetValue throw
            // InvalidOperationException, and the FormatString setter throws ArgumentException. The
            // dBm value of -10 survives all of them.
            var amplitude = new AmplitudeParameter { Value = -10 };

            var error = Assert.Throws<InstrumentException>(() => amplitude.Parse("1 V"));
            Assert.Equal(ScpiStatusNumber.ExecClrTabError, error.StatusNumber);
            Assert.Throws<InvalidOperationException>(() => amplitude.SetValue(AntennaAmplitudeUnit.Volt, 1));
            Assert.Throws<InvalidOperationException>(() => amplitude.GetValue(AntennaAmplitudeUnit.DecibelMicrovolt));
            Assert.Throws<ArgumentException>(() => amplitude.FormatString = "{0:A5}V");
            Assert.Equal(-10, amplitude.Value);
        }

        [Fact]
        public void DisabledUnitIsRefusedWithInvalidSuffix()
        {
            // Reference -10 is the base of the relative Decibel unit, which the test shows starts
            // disabled. Disabled units are refused as InvalidSuffix both when parsing and when
            // formatting, and Value stays 3. Once Decibel is enabled, "10 dB" gives -10 + 10 = 0.
            var amplitude = new AmplitudeParameter { Impedance = Ohms(50), Reference = -10, Value = 3 };
            amplitude.EnableUnit(AntennaAmplitudeUnit.Volt, false);

            Assert.False(amplitude.IsUnitEnabled(AntennaAmplitudeUnit.Volt));
            Assert.False(amplitude.IsUnitEnabled(AntennaAmplitudeUnit.Decibel));
            Assert.Equal(ScpiStatusNumber.InvalidSuffix, Assert.Throws<InstrumentException>(() => amplitude.Parse("1 V")).StatusNumber);
            Assert.Equal(ScpiStatusNumber.InvalidSuffix, Assert.Throws<InstrumentException>(() => amplitude.FormatValue("{0:A5}V")).StatusNumber);
            Assert.Equal(ScpiStatusNumber.InvalidSuffix, Assert.Throws<InstrumentException>(() => amplitude.Parse("10 dB")).StatusNumber);
            Assert.Equal(3, amplitude.Value);

            amplitude.EnableUnit(AntennaAmplitudeUnit.Decibel, true);
            amplitude.Parse("10 dB");
            Assert.Equal(0, amplitude.Value);
        }

        [Fact]
        public void AmplitudeDisplayFollowsTheBoundUnitParameter()
        {
            // Binding an AmplitudeUnitParameter makes its Value drive the display unit and the
            // FormatString. -10 dBm is 0.1 mW, and sqrt(0.0001·50) ≈ 70.711 mV. The unit change
            // and the impedance change each raise FormattedValueChanged once.
            var amplitude = new AmplitudeParameter { Impedance = Ohms(50), Value = -10 };
            var unit = new AmplitudeUnitParameter();
            int raised = 0;
            amplitude.FormattedValueChanged += (s, e) => raised++;

            amplitude.AmplitudeUnit = unit;
            Assert.Equal("-10.000 dBm", amplitude.ToString());
            int afterBound = raised;
            unit.Value = AntennaAmplitudeUnit.Volt;
            Assert.Equal("70.711 mV", amplitude.ToString());
            Assert.Equal("{0:A5}V", amplitude.FormatString);
            amplitude.Impedance.Value = 75;
            Assert.Equal(afterBound + 2, raised);

            // The cast keeps a handle on the impedance so it can still be changed after it is
            // detached from the amplitude.
            ImpedanceParameter impedance = (ImpedanceParameter)amplitude.Impedance;
            // Once both are set to null, changes to the former unit and impedance raise nothing.
            // Display falls back to watts, where -10 dBm is 100 µW.
            amplitude.AmplitudeUnit = null;
            amplitude.Impedance = null;
            int afterUnbound = raised;
            unit.Value = AntennaAmplitudeUnit.DecibelPicowatt;
            impedance.Value = 50;
            Assert.Equal(afterUnbound, raised);
            Assert.Equal("100.00 µW", amplitude.ToString());
        }

        [Fact]
        public void AmplitudeInternalUnitVoltHoldsVolts()
        {
            var amplitude = new AmplitudeParameter { Impedance = Ohms(50) };

            // With InternalUnit set to Volt, Value holds volts. "0 dBm" into 50 Ohm is stored as
            // 0.2236 V, while display still converts to mW or dBm.
            amplitude.InternalUnit = AntennaAmplitudeUnit.Volt;
            amplitude.Parse("0 dBm");

            Assert.Equal(AntennaAmplitudeUnit.Volt, amplitude.InternalUnit);
            Assert.Equal(0.2236067977, amplitude.Value, 9);
            Assert.Equal("1.0000 mW", amplitude.ToString());
            Assert.Equal("0.00 dBm", amplitude.FormatValue("{0:F2}dBm"));
        }

        [Fact]
        public void MarkerYUnitFollowsTheAmplitudeUnitUnlessTranslationIsOff()
        {
            // The marker's internal unit stays dBm while its display follows the bound unit, so
            // -30 dBm shows as 1 µW. NoUnitTranslation shows the bare stored number. Turning it
            // off shows the dBpW value, -30 + 90 = 60. Setting InternalUnit to Volt throws
            // NotSupportedException.
            var marker = new MarkerYParameter { Value = -30 };
            var unit = new AmplitudeUnitParameter();
            marker.AmplitudeUnit = unit;

            Assert.Equal(AntennaAmplitudeUnit.DecibelMilliwatt, marker.InternalUnit);
            Assert.Equal("-30.000 dBm", marker.ToString());
            unit.Value = AntennaAmplitudeUnit.Watt;
            Assert.Equal("1.0000 µW", marker.ToString());

            marker.NoUnitTranslation = true;
            unit.Value = AntennaAmplitudeUnit.DecibelPicowatt;
            Assert.Equal("-30.000", marker.ToString());
            marker.NoUnitTranslation = false;
            Assert.Equal("60.000 dBpW", marker.ToString());
            Assert.Throws<NotSupportedException>(() => marker.InternalUnit = AntennaAmplitudeUnit.Volt);
        }

        #endregion

        #region Amplitude conversions

        [Fact]
        public void NonlinearConversionsGivePhysicalValuesAndRoundTrip()
        {
            // 0 dBm into 50 Ohm is sqrt(0.001·50) ≈ 0.2236 V; the second call takes it back to 0
            // dBm.
            Assert.Equal(0.2236067977, ConvertNonlinearAmplitude.DbmToVolt(0, 50), 9);
            Assert.Equal(0, ConvertNonlinearAmplitude.VoltToDbm(0.22360679774997896, 50), 9);
        }

        [Fact]
        public void LinearConversionsGivePhysicalValues()
        {
            // P = V²/R, so 10² / 50 = 2 W, and back. With reference 3, 0.2236 V into 50 Ohm (0
            // dBm) gives -3, the level less the reference.
            Assert.Equal(2, ConvertLinearAmplitude.VoltToWatt(10, 50), 12);
            Assert.Equal(10, ConvertLinearAmplitude.WattToVolt(2, 50), 12);
            Assert.Equal(-3, ConvertLinearAmplitude.VoltToDb(0.22360679774997896, 50, 3), 9);
            Assert.Equal(0.22360679774997896, ConvertLinearAmplitude.DbToVolt(-3, 50, 3), 12);
            // I = V/R: 1 / 50 = 0.02 A, and 0.05 V / 50 = 1 mA, which is 0 dBmA and 60 dBµA.
            Assert.Equal(0.02, ConvertLinearAmplitude.VoltToAmpere(1, 50), 12);
            Assert.Equal(1, ConvertLinearAmplitude.AmpereToVolt(0.02, 50), 12);
            Assert.Equal(0, ConvertLinearAmplitude.VoltToDbma(0.05, 50), 9);
            Assert.Equal(0.05, ConvertLinearAmplitude.DbmaToVolt(0, 50), 12);
            Assert.Equal(60, ConvertLinearAmplitude.VoltToDbua(0.05, 50), 9);
            Assert.Equal(0.05, ConvertLinearAmplitude.DbuaToVolt(60, 50), 12);
            // dBmV and dBµV need no impedance: 1 V is 60 dBmV and 120 dBµV.
            Assert.Equal(60, ConvertLinearAmplitude.VoltToDbmv(1), 12);
            Assert.Equal(1, ConvertLinearAmplitude.DbmvToVolt(60), 12);
            Assert.Equal(120, ConvertLinearAmplitude.VoltToDbuv(1), 12);
            Assert.Equal(1, ConvertLinearAmplitude.DbuvToVolt(120), 12);
            // Composing the two helpers reproduces the dBµV of 0 dBm into 50 Ohm.
            Assert.Equal(Ohm50Dbuv, ConvertLinearAmplitude.VoltToDbuv(ConvertNonlinearAmplitude.DbmToVolt(0, 50)), 9);
        }

        #endregion
    }
}
