/*
 * Parameter array of time parameters, created like the time-or-frequency elements but with no
 * format provider as well.
 */
using System;

namespace Keysight.SA.Data {
	public class TimeParameterArray : DoubleParameterArray, ITimeParameterArray {
		protected override IParameterArray CreateSimilar() {
			// Subclasses go through Activator so copies keep their runtime type.
			if (this.GetType() == typeof(TimeParameterArray)) {
				return new TimeParameterArray();
			}
			else {
				return Activator.CreateInstance(this.GetType()) as IParameterArray;
			}
		}

		protected override IParameter CreateParameter() {
			TimeParameter param = new TimeParameter();
			param.StepProvider = null;
			param.MaxValue = this.MaximumValue;
			param.MinValue = this.MinimumValue;
			param.Key = this.Key;
			param.Enabled = this.Enabled;
			param.FormatProvider = null;
			param.DefaultValue = Convert.ToDouble(this.DefaultValue);
			param.Value = Convert.ToDouble(this.DefaultValue);
			return param;
		}

		public new ITimeParameter this[int index] {
			get {
				if (this.m_Data.Count > 0) {
					return (ITimeParameter)this.m_Data[index];
				}
				else {
					return null;
				}
			}
		}
	}
}
