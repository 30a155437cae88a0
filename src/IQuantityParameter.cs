using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{
	/// <summary>
	/// Providing access to Data Element. 
	/// Support Ccl Data Element Framework.
	/// </summary>
	public interface IQuantityParameter : IDoubleParameter
	{
		/// <summary>
		/// Returns the data element object associated with this Parameter;
		/// associates this Parameter with a specific quantity
		/// </summary>
		SAQuantityDataElement DataElement { get; }

		/// <summary>
		/// Controls how this parameter is formatted.
		/// </summary>
		SAQuantityUIAdapter FormattingUIAdapter { get; }

		/// <summary>
		/// Controls in what kind of format result for this parameter can be accepted.
		/// </summary>
		SAQuantityUIAdapter ParsingUIAdapter { get; }
	}
}
