/*
 * Makes a parameter array whose elements are marker Y parameters that take the array's range, key,
 * enabled state and default, with Value starting at that default. The indexer returns elements
 * typed, or null for an empty array.
 */
using System;

namespace Keysight.SA.Data {
	public class MarkerYParameterArray : DoubleParameterArray, IMarkerYParameterArray {
		protected override IParameter CreateParameter() {
			MarkerYParameter reference = new MarkerYParameter();
			reference.MaxValue = MaximumValue;
			reference.MinValue = MinimumValue;
            reference.Key = Key;
            reference.Enabled = Enabled;
			reference.DefaultValue = DefaultValue;
			reference.Value = DefaultValue;
			return reference;
		}

		protected override IParameterArray CreateSimilar() {
			Type typeof_instance = GetType();
			if (typeof_instance == typeof(MarkerYParameterArray)) {
				return new MarkerYParameterArray();
			} else {
				// Subclasses are built through Activator, which needs a public parameterless
				// constructor.
				return System.Activator.CreateInstance(typeof_instance) as IParameterArray;
			}
		}

		new public IMarkerYParameter this[int index] {
			get {
				if (m_Data.Count > 0) {
					return m_Data[index] as IMarkerYParameter;
				}
				return null;
			}
		}
	}
}
