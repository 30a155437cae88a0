/*
 * Holds an array of boolean parameters and narrows the base class's object-typed default, lookup
 * and validation to bool. Each element it creates is built from the array's own key, enabled state
 * and default, and the indexer casts elements to IBooleanParameter.
 */
using System;



namespace Keysight.SA.Data {
	public class BooleanParameterArray : ParameterArray, IBooleanParameterArray {
		/// <summary>
		/// A new element starts at the array's DefaultValue, with no format provider and an empty
		/// format string.
		/// </summary>
		protected override IParameter CreateParameter() {
			BooleanParameter parameter = new BooleanParameter();
			parameter.Key = Key;
			parameter.Enabled = Enabled;
			parameter.FormatProvider = null;
			parameter.FormatString = "";
			parameter.DefaultValue = DefaultValue;
			parameter.Value = DefaultValue;
			return parameter;
		}

		public int FindIndex(bool val) {
			return FindIndex((object)val);
		}

		public bool IsValid(bool value) {
			return base.IsValid(value);
		}

		public bool Validate(bool value) {
			return (bool)base.Validate(value);
		}

		/// <summary>
		/// Subclasses are created through Activator, so a similar array keeps the derived type, as
		/// long as that type has a public parameterless constructor.
		/// </summary>
		protected override IParameterArray CreateSimilar() {
			System.Type typeof_instance = this.GetType();
			if (typeof_instance == typeof(BooleanParameterArray)) {
				return new BooleanParameterArray();
			} else {
				return System.Activator.CreateInstance(typeof_instance) as IParameterArray;
			}
		}

		public bool DefaultValue {
			get {
				// The getter repairs a null or non-bool stored default to false before casting, so
				// the cast cannot throw; reading it may therefore write the base value.
				if (base.DefaultValue == null || base.DefaultValue.GetType() != typeof(bool)) {
					base.DefaultValue = false;
				}
				return (bool)base.DefaultValue;
			}
			set {
				if (value != DefaultValue) {
					base.DefaultValue = value;
				}
			}
		}

		public new IBooleanParameter this[int index] {
			get {
				// An empty array returns null for any index instead of indexing the list.
				if (m_Data.Count > 0) {
					return m_Data[index] as IBooleanParameter;
				}
				return null;
			}
		}
	}
}
