namespace Keysight.SA.Data.CdfExtensions
{
	using Keysight.Ccl.Api.UI;

	/// <summary>
	/// Unit for decibel quantities.
	/// </summary>
	[UnitList]
	public enum DecibelUnit
	{
		/// <summary>
		/// dB
		/// </summary>
		[GuiName("dB"), ScpiName("DB"), PrefixNotAllowed]
		Decibel,
	}

	/// <summary>
	/// Filter type of a power list entry.
	/// </summary>
	public enum FilterType
	{
		/// <summary>
		/// No filter
		/// </summary>
		[ScpiName("OFF")] Off,
		/// <summary>
		/// Normal filter
		/// </summary>
		[ScpiName("NORMal")] Normal,
		/// <summary>
		/// Channel filter
		/// </summary>
		[ScpiName("CFILter")] CFilter,
		/// <summary>
		/// Root raised cosine filter
		/// </summary>
		[ScpiName("RRC")] RRC,
	}
}
