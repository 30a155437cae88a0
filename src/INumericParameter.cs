/*
 * Declares the numeric parameter surface: a static or dynamic constraint, a minimum and maximum
 * with change events, and an entry quantizer. It also covers formatting with a suffix and optional
 * unit hiding, and stepping either by count through a step provider or by knob ticks through an
 * RPG provider with a ticks-per-revolution setting.
 */
using System;

using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{
    public interface INumericParameter : IParameter
    {
        ConstraintType ConstraintType { get; set; }

        event EventHandler MaxValueChanged;
        event EventHandler MinValueChanged;
        event EventHandler StepProviderChanged;

        new SADoubleDataElement DataElement { get; }

        INumericQuantizationProvider EntryQuantizer { get; set; }

        string FormatValue(string formatString);

        string FormattedValueSuffix { get; set; }

        double MaxValue { get; set; }

        double MinValue { get; set; }

        int RpgTicksPerRevolution { get; set; }

        INumericStepProvider RpgProvider { get; set; }

        void RpgStep(int numberOfTicks);

        INumericStepProvider StepProvider { get; set; }

        void Step(int count);

        bool SuppressUnitDisplay { get; set; }
    }
}
