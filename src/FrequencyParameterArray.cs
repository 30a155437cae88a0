/*
 * Makes a parameter array whose elements are frequency parameters with no step or format provider.
 * Each element takes the array's range, key, enabled state and a default converted to double. The
 * indexer returns elements typed, or null for an empty array.
 */
namespace Keysight.SA.Data {
	public class FrequencyParameterArray : DoubleParameterArray, IFrequencyParameterArray {
		protected override IParameter CreateParameter() {
			FrequencyParameter reference = new FrequencyParameter();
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

		new public IFrequencyParameter this[int index] {
			get {
				if (m_Data.Count > 0) {
					return m_Data[index] as IFrequencyParameter;
				}
				return null;
			}
		}

		protected override IParameterArray CreateSimilar() {
			System.Type typeof_instance = GetType();
			if (typeof_instance == typeof(FrequencyParameterArray)) {
				return new FrequencyParameterArray();
			} else {
				return System.Activator.CreateInstance(typeof_instance) as IParameterArray;
			}
		}
	}
}
