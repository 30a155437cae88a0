/*
 * Makes a parameter array whose elements are double parameters with no step or format provider.
 * Each element takes the array's range, key, enabled state and a default converted to double, and
 * the array's default range is unbounded.
 */
namespace Keysight.SA.Data
{
    public class DoubleParameterArray : NumericParameterArray<double, IDoubleParameter>, IDoubleParameterArray
    {
        protected override IParameter CreateParameter() {

            DoubleParameter reference = new DoubleParameter();

            reference.StepProvider = null;
            reference.MaxValue = MaximumValue;
            reference.MinValue = MinimumValue;
            reference.Key = Key;
            reference.Enabled = Enabled;
            reference.FormatProvider = null;
            reference.DefaultValue = System.Convert.ToDouble(DefaultValue);
            reference.Value = System.Convert.ToDouble(DefaultValue);
            return reference;
        }

        protected override IParameterArray CreateSimilar() {
            System.Type typeof_instance = GetType();
            if (typeof_instance == typeof(DoubleParameterArray)) {
                return new DoubleParameterArray();
            } else {
                return System.Activator.CreateInstance(typeof_instance) as IParameterArray;
            }
        }

        /// <summary>
        /// Negative and positive infinity leave both ends open, so any finite double lies within
        /// the default range.
        /// </summary>
        protected override double DefaultMinValue => double.NegativeInfinity;

        protected override double DefaultMaxValue => double.PositiveInfinity;

        /// <summary>
        /// Returns null for an empty array; otherwise an element that isn't an IDoubleParameter
        /// also reads as null.
        /// </summary>
        new public IDoubleParameter this[int index] {
            get {
                if (m_Data.Count > 0) {
                    return m_Data[index] as IDoubleParameter;
                }
                return null;
            }
        }
    }
}
