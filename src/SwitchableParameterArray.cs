/*
 * Parameter array whose elements are switchable parameters, created without copying limits or
 * defaults from the array.
 */
using System;

namespace Keysight.SA.Data {
	public class SwitchableParameterArray : DoubleParameterArray, ISwitchableParameterArray {

		protected override IParameter CreateParameter() {
			return new SwitchableParameter();
		}

		protected override IParameterArray CreateSimilar() {
			// Subclasses go through Activator so copies keep their runtime type.
			if (this.GetType() == typeof(SwitchableParameterArray)) {
				return new SwitchableParameterArray();
			}
			else {
				return Activator.CreateInstance(this.GetType()) as IParameterArray;
			}
		}

		public new ISwitchableParameter this[int index] {
			get {
				if (this.m_Data.Count > 0) {
					return (ISwitchableParameter)this.m_Data[index];
				}
				else {
					return null;
				}
			}
		}
	}
}
