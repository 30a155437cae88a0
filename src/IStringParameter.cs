using System;

namespace Keysight.SA.Data
{

	/// <summary>
	/// String version of IParameter.
	/// Taking over Maximum Length of string.
	/// Support Ccl Data Element Framework.
	/// </summary>
	public interface IStringParameter : IParameter<string>
	{
		/// <summary>
		/// The event Drived from MaximumLengthChanged
		/// </summary>
		event EventHandler MaximumLengthChanged;
		
		/// <summary>
		/// The event Drived from TrimWhitespaceChanged
		/// </summary>
		event EventHandler TrimWhitespaceChanged;

		/// <summary>
		/// Returns the data element object associated with this parameter.
		/// Associates this parameter with a specific string data element.
		/// </summary> 
		SAStringDataElement DataElement { get; }

		/// <summary>
		/// Controls the expected result format.
		/// </summary>
		int MaximumLength { get; set; }

		/// <summary>
		/// Trim white space in front and back of string.
		/// </summary>
		bool TrimWhitespace { get; set; }
	}
}
