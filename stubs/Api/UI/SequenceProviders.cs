// Stand-in for the missing host framework (Keysight.Ccl): stepping and entry quantizing of numbers.
using System;

namespace Keysight.Ccl.Api.UI
{
    /// <summary>Gives the value a number of steps away from another.</summary>
    public interface INumericStepProvider
    {
        object GetNextValue(object value, int count);
    }

    public interface INumericStepProvider<T>
    {
        T GetNextValue(T value, int count);
    }

    /// <summary>Moves an entered value onto a grid.</summary>
    public interface INumericQuantizationProvider
    {
        object AdjustValue(object value);
    }

    public interface INumericQuantizationProvider<T> : INumericQuantizationProvider
    {
        T AdjustValue(T value);
    }

    /// <summary>Steps by a fixed amount: value + count * step.</summary>
    public class LinearSequenceProvider : INumericStepProvider, INumericStepProvider<double>
    {
        public LinearSequenceProvider(double step)
        {
            Step = step;
        }

        public double Step { get; private set; }

        public double GetNextValue(double value, int count)
        {
            return value + count * Step;
        }

        object INumericStepProvider.GetNextValue(object value, int count)
        {
            return GetNextValue(Convert.ToDouble(value), count);
        }
    }

    /// <summary>
    /// Steps over the points 10^(k/n), n points a decade, with the sign of the value kept: a step up
    /// moves a positive value away from zero and a negative value toward it. Zero stays zero.
    /// </summary>
    public class LogarithmicSequenceProvider : INumericStepProvider, INumericStepProvider<double>
    {
        public LogarithmicSequenceProvider(int pointsPerDecade)
        {
            if (pointsPerDecade < 1)
                throw new ArgumentOutOfRangeException("pointsPerDecade");
            PointsPerDecade = pointsPerDecade;
        }

        public int PointsPerDecade { get; private set; }

        public double GetNextValue(double value, int count)
        {
            if (value == 0 || double.IsNaN(value) || double.IsInfinity(value))
                return value;
            double point = Math.Round(PointsPerDecade * Math.Log10(Math.Abs(value)));
            point += value > 0 ? count : -count;
            double magnitude = Math.Pow(10, point / PointsPerDecade);
            return value > 0 ? magnitude : -magnitude;
        }

        object INumericStepProvider.GetNextValue(object value, int count)
        {
            return GetNextValue(Convert.ToDouble(value), count);
        }
    }
}
