using System;

namespace Keysight.SA.Data
{
	/// <summary>
	/// Doubles versions of the switchable parameter interface - these 
	/// parameters can be switched between different parameter values 
	/// depending on the point in register space they are obtained from.
	/// </summary>
	public interface ISwitchableParameter : IDoubleParameter
	{
		/// <summary>
		/// The currently active IDoubleParameter.
		/// </summary>
		IDoubleParameter ActiveParameter { get; }

		/// <summary>
		/// Zero-based index of the currently active IDoubleParameter
		/// </summary>
		int ActiveParameterIndex { get; set; }

		/// <summary>
		/// Adds an IDoubleParameter object in the list of possible double 
		/// parameters.
		/// <param name="parameter">The parameter which will be added</param>
		/// </summary>
		void AddParameter(IDoubleParameter parameter);
	}

	/// <summary>
	/// An IParameterArray is a one-dimensional array of Parameters of the same 
	/// type.  In many cases, they represent the state of a front panel control 
	/// for multiple measurements.  Elements in an array are accessible 
	/// individually via an indexer or the foreach operator.
	/// </summary>
	public interface ISwitchableParameterArray
        : IDoubleParameterArray
	{
		/// <summary>
		/// Element accessor.
		/// </summary>
		/// <param name="index">Index</param> 
		/// <returns>ISwitchableParameter object at index.</returns>
		new ISwitchableParameter this[int index]
		{
			// This indexer hides the base indexer with "new" so each element is typed as
			// ISwitchableParameter and exposes ActiveParameter and ActiveParameterIndex without a
			// cast. Both indexers must return the same object for a given index.
			// ActiveParameterIndex is zero-based and counts parameters in the order AddParameter
			// added them, so the first one added is at index zero.
			get;
		}
	}
}
