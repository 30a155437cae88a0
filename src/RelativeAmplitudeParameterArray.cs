/*
 * Parameter array whose elements are relative amplitude parameters, each seeded with the array's
 * limits, enabled state and default value.
 */
using System;

namespace Keysight.SA.Data {
	public class RelativeAmplitudeParameterArray : DoubleParameterArray, IRelativeAmplitudeParameterArray {

		protected override IParameter CreateParameter() {
			RelativeAmplitudeParameter param = new RelativeAmplitudeParameter();
			param.MaxValue = this.MaximumValue;
			param.MinValue = this.MinimumValue;
			// When the array key is non-empty, the Size setter replaces this with an indexed key.
			param.Key = this.Key;
			param.Enabled = this.Enabled;
			param.DefaultValue = this.DefaultValue;
			param.Value = this.DefaultValue;
			return param;
		}

		protected override IParameterArray CreateSimilar() {
			// Subclasses are built through Activator so a copy keeps its runtime type; that needs
			// a public parameterless constructor.
			if (this.GetType() == typeof(RelativeAmplitudeParameterArray)) {
				return new RelativeAmplitudeParameterArray();
			} else {
				return Activator.CreateInstance(this.GetType()) as IParameterArray;
			}
		}

		public new IRelativeAmplitudeParameter this[int index] {
			get {
				if (this.m_Data.Count > 0) {
					return (IRelativeAmplitudeParameter)this.m_Data[index];
				} else {
					return null;
				}
			}
		}
	}
}
