using System;
using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{	
	/// <summary>
	/// This Parameter Represent Time.
	/// It also support precision.
	/// Don't have internal unit, it's always with unit second.
	/// Support Ccl Data Element Framework
	/// </summary>
	public interface ITimeParameter : IQuantityParameter
	{
		/// <summary>
		/// DataElement of this Paramater.
		/// </summary>
		SATimeDataElement DataElement { get; }

		/// <summary>
		/// Precision of this parameter.
		/// </summary>
		Precision Precision { get; set; }	
	}
	/// <summary>
	/// An IParameterArray is a one-dimensional array of Parameters of the same 
	/// type.  In many cases, they represent the state of a front panel control 
	/// for multiple measurements.  Elements in an array are accessible 
	/// individually via an indexer or the foreach operator.
	/// </summary>
	public interface ITimeParameterArray
        : IDoubleParameterArray
	{
		/// <summary>
		/// Element accessor.
		/// </summary>
		/// <param name="index">Index</param> 
		/// <returns>ITimeParameter object at index.</returns>
		new ITimeParameter this[int index]
		{
			// The "new" indexer narrows each element to ITimeParameter, whose DataElement is an
			// SATimeDataElement and which exposes a single Precision. Unlike ITimeFreqParameter it
			// has no InternalUnit, because its value is always in seconds. The base indexer must
			// return the same element object for a given index.
			get;
		}
	}
}
