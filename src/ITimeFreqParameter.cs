using System;
using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{
	/// <summary>
	/// This parameter represent time or frequency.
	/// Including their accuracy and precision.
	/// Support Ccl Data Element Framework.
	/// <remarks>
	/// FrequencyAccuracy, FrequencyPrecision, InternalUnit and TimeAccuracy are not available in previous design but required in all derived classes.
	/// </remarks>
	/// </summary>
	public interface ITimeFreqParameter : IQuantityParameter
	{
		/// <summary>
		/// The data element object associated with this parameter;
		/// associates this parameter with a specific quantity 
		/// </summary>
		SAFixedUnitDataElement DataElement { get; }

		/// <summary>
		/// Frequency Accuracy.
		/// </summary>
		Accuracy FrequencyAccuracy { get; set; }

		/// <summary>
		/// Frequency Precision
		/// </summary>
		Precision FrequencyPrecision { get; set; }
				
		/// <summary>
		/// Internal Unit
		/// </summary>
		TimeFrequencyUnit InternalUnit { get; set; }	

		/// <summary>
		/// Time Accuracy
		/// </summary>
		Accuracy TimeAccuracy { get; set; }
	}
	/// <summary>
	/// An IParameterArray is a one-dimensional array of Parameters of the same 
	/// type.  In many cases, they represent the state of a front panel control 
	/// for multiple measurements.  Elements in an array are accessible 
	/// individually via an indexer or the foreach operator.
	/// </summary>
	public interface ITimeFreqParameterArray
        : IDoubleParameterArray
	{
		/// <summary>
		/// Element accessor.
		/// </summary>
		/// <param name="index">Index</param> 
		/// <returns>ITimeFreqParameter object at index.</returns>
		new ITimeFreqParameter this[int index]
		{
			// The "new" indexer narrows each element to ITimeFreqParameter so callers can reach
			// InternalUnit and the time and frequency accuracy and precision settings directly.
			// InternalUnit is either Second or Hertz, which tells the caller which of the time or
			// frequency settings applies to the stored value. The base IDoubleParameterArray
			// indexer must return the same element object for a given index.
			get;
		}
	}
}
