/*
 * Parameter array of time-or-frequency parameters, each created without a step provider and seeded
 * with the array's limits, enabled state and default.
 */
using System;

namespace Keysight.SA.Data {
	public class TimeFreqParameterArray : DoubleParameterArray, ITimeFreqParameterArray {

		protected override IParameterArray CreateSimilar() {
			// Subclasses go through Activator so copies keep their runtime type.
			if (this.GetType() == typeof(TimeFreqParameterArray)) {
				return new TimeFreqParameterArray();
			}
			else {
				return Activator.CreateInstance(this.GetType()) as IParameterArray;
			}
		}

		protected override IParameter CreateParameter() {
			TimeFreqParameter param = new TimeFreqParameter();
			param.StepProvider = null;
			param.MaxValue = this.MaximumValue;
			param.MinValue = this.MinimumValue;
			param.Key = this.Key;
			param.Enabled = this.Enabled;
			param.DefaultValue = Convert.ToDouble(this.DefaultValue);
			param.Value = Convert.ToDouble(this.DefaultValue);
			return param;
		}

		public new ITimeFreqParameter this[int index] {
			get {
				if (this.m_Data.Count > 0) {
					return (ITimeFreqParameter)this.m_Data[index];
				}
				else {
					return null;
				}
			}
		}
	}
}
