using System;

namespace Keysight.SA.Data
{
	/// <summary>
	/// Providing access to Data Element. 
	/// Support Ccl Data Element Framework.
	/// </summary>
	public interface IRelativeAmplitudeParameter : IQuantityParameter
	{
		/// <summary>
		/// DataElement of this Paramater.
		/// </summary>
		SAFixedUnitDataElement DataElement { get; }
	}
	/// <summary>
	/// An IParameterArray is a one-dimensional array of Parameters of the same 
	/// type.  In many cases, they represent the state of a front panel control 
	/// for multiple measurements.  Elements in an array are accessible 
	/// individually via an indexer or the foreach operator.
	/// </summary>
	public interface IRelativeAmplitudeParameterArray
        : IDoubleParameterArray
	{
		/// <summary>
		/// Element accessor.
		/// </summary>
		/// <param name="index">Index</param> 
		/// <returns>IRelativeAmplitudeParameter object at index.</returns>
		new IRelativeAmplitudeParameter this[int index]
		{
			// This indexer hides the inherited IDoubleParameterArray indexer with "new", so code
			// holding the array through this interface receives IRelativeAmplitudeParameter
			// elements, whose DataElement is the SAFixedUnitDataElement declared above. Code
			// holding the same object through the base interface still gets the base element type,
			// so both indexers must return the same object for a given index.
			get;
		}
	}
}
