/*
 * Makes a parameter array whose elements are int parameters with no step or format provider. Each
 * element takes the array's range, key, enabled state and a default converted to int, and by
 * default the range spans all of Int32.
 */
namespace Keysight.SA.Data
{
    public class IntParameterArray : NumericParameterArray<int, IIntParameter>, IIntParameterArray
    {

        protected override IParameterArray CreateSimilar() {
            System.Type typeof_instance = GetType();
            if (typeof_instance == typeof(IntParameterArray)) {
                return new IntParameterArray();
            } else {
                return System.Activator.CreateInstance(typeof_instance) as IParameterArray;
            }
        }
        protected override IParameter CreateParameter() {

            IntParameter reference = new IntParameter();
            reference.Enabled = Enabled;
            reference.FormatProvider = null;
            reference.StepProvider = null;
            reference.MaxValue = MaximumValue;
            reference.MinValue = MinimumValue;
            reference.Key = Key;
            // If the stored default is a double, Convert.ToInt32 rounds halves to even, so 2.5
            // becomes 2 and 3.5 becomes 4.
            reference.DefaultValue = System.Convert.ToInt32(DefaultValue);
            reference.Value = System.Convert.ToInt32(DefaultValue);
            return reference;
        }

        protected override int DefaultMinValue => int.MinValue;

        protected override int DefaultMaxValue => int.MaxValue;

        /// <summary>
        /// Returns null for an empty array; otherwise an element that isn't an IIntParameter also
        /// reads as null.
        /// </summary>
        new public IIntParameter this[int index] {
            get {
                if (m_Data.Count > 0) {
                    return m_Data[index] as IIntParameter;
                }
                return null;
            }
        }
    }
}
