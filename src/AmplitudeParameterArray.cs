/*
 * Builds a parameter array whose elements are amplitude parameters. Each new element copies the
 * array's range, key, enabled state and default, and its value starts at that default. The indexer
 * hands elements back typed as amplitude parameters.
 */
namespace Keysight.SA.Data {
	public class AmplitudeParameterArray : DoubleParameterArray, IAmplitudeParameterArray {
		protected override IParameter CreateParameter() {
			AmplitudeParameter reference = new AmplitudeParameter();
			reference.MaxValue = MaximumValue;
			reference.MinValue = MinimumValue;
			reference.Key = Key;
			reference.Enabled = Enabled;
			reference.DefaultValue = DefaultValue;
			reference.Value = DefaultValue;
			return reference;
		}

		/// <summary>
		/// Returns null for an empty array instead of indexing into m_Data.
		/// </summary>
		new public IAmplitudeParameter this[int index] {
			get {
				if (m_Data.Count > 0) {
					return m_Data[index] as IAmplitudeParameter;
				}
				return null;
			}
		}

		protected override IParameterArray CreateSimilar() {
			System.Type typeof_instance = GetType();
			if (typeof_instance == typeof(AmplitudeParameterArray)) {
				return new AmplitudeParameterArray();
			}
			else {
				return System.Activator.CreateInstance(typeof_instance) as IParameterArray;
			}
		}
	}
}
