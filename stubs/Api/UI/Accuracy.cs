// Stand-in for the missing host framework (Keysight.Ccl): resolution of numeric values.
using System;

namespace Keysight.Ccl.Api.UI
{
    /// <summary>The resolution a value is shown or kept with.</summary>
    public abstract class Precision
    {
        public abstract double Round(double value);
    }

    public interface IAccuracy
    {
        double Round(double value);
    }

    /// <summary>The resolution a stored value is rounded to.</summary>
    public abstract class Accuracy : Precision, IAccuracy
    {
        /// <summary>The number of decimal places kept; unbounded for a relative accuracy.</summary>
        public abstract int FixedDigits { get; }
    }

    /// <summary>Keeps a number of significant digits.</summary>
    public class RelativeAccuracy : Accuracy
    {
        public RelativeAccuracy(int significantDigits)
        {
            if (significantDigits < 1)
                throw new ArgumentOutOfRangeException("significantDigits");
            SignificantDigits = significantDigits;
        }

        public int SignificantDigits { get; private set; }

        public override int FixedDigits
        {
            get { return int.MaxValue; }
        }

        public override double Round(double value)
        {
            if (value == 0 || double.IsNaN(value) || double.IsInfinity(value))
                return value;
            int magnitude = (int)Math.Floor(Math.Log10(Math.Abs(value)));
            return FixedAccuracy.RoundToDecimals(value, SignificantDigits - 1 - magnitude);
        }
    }

    /// <summary>Keeps a number of decimal places; a negative number rounds to tens, hundreds and so on.</summary>
    public class FixedAccuracy : Accuracy
    {
        public FixedAccuracy(int decimalPlaces)
        {
            _DecimalPlaces = decimalPlaces;
        }

        private readonly int _DecimalPlaces;

        public override int FixedDigits
        {
            get { return _DecimalPlaces; }
        }

        public override double Round(double value)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
                return value;
            return RoundToDecimals(value, _DecimalPlaces);
        }

        internal static double RoundToDecimals(double value, int decimals)
        {
            if (decimals >= 0 && decimals <= 15)
                return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
            if (decimals > 15)
            {
                double factor = Math.Pow(10, decimals);
                return Math.Round(value * factor, MidpointRounding.AwayFromZero) / factor;
            }
            double scale = Math.Pow(10, -decimals);
            return Math.Round(value / scale, MidpointRounding.AwayFromZero) * scale;
        }
    }
}
