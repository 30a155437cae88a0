using System;
using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{
	/// <summary>
	/// Used by SyncOnQuery
	/// </summary>
	public enum SyncOnQuery
	{
		/// <summary>
		/// Perform no state synchronization.
		/// </summary>
		NoSync,
		/// <summary>
		/// Synchronize state on query only when needed.
		/// </summary>
		SilentSync,
		/// <summary>
		/// Synchronize state on query unconditionally.
		/// </summary>
		SyncWithEvents
	}

	/// <summary>
	/// Used by MarkerYUnit
	/// </summary>
	[UnitList]
	public enum MarkerYUnit
	{
		/// <summary>
		/// dBm
		/// </summary>
		[GuiName("dBm"), ScpiName("DBMw"), PrefixNotAllowed]
		DecibelMilliwatt,
		/// <summary>
		/// dB
		/// </summary>
		[GuiName("dB"), ScpiName("DB"), PrefixNotAllowed]
		Decibel,
		/// <summary>
		/// W
		/// </summary>
		[GuiName("W"), ScpiName("W")]
		Watt,
		/// <summary>
		/// V
		/// </summary>
		[GuiName("V"), ScpiName("V")]
		Volt,
		/// <summary>
		/// A
		/// </summary>
		[GuiName("A"), ScpiName("A")]
		Ampere,
		/// <summary>
		/// dBmV
		/// </summary>
		[GuiName("dBmV"), ScpiName("DBMV"), PrefixNotAllowed]
		DecibelMillivolt,
		/// <summary>
		/// dBμV
		/// </summary>
		[GuiName("dBµV"), ScpiName("DBUV"), PrefixNotAllowed]
		DecibelMicrovolt,
		/// <summary>
		/// dBmA
		/// </summary>
		[GuiName("dBmA"), ScpiName("DBMA"), PrefixNotAllowed]
		DecibelMilliampere,
		/// <summary>
		/// dBμA
		/// </summary>
		[GuiName("dBµA"), ScpiName("DBUA"), PrefixNotAllowed]
		DecibelMicroampere,
		/// <summary>
		/// dBμW
		/// </summary>
		[GuiName("dBuW"), ScpiName("DBUW"), PrefixNotAllowed]
		DecibelMicrowatt,
		/// <summary>
		/// dB(picowatt)
		/// </summary>
		[GuiName("dBpW"), ScpiName("DBPW"), PrefixNotAllowed]
		DecibelPicowatt,
		/// <summary>
		/// dBμV/m
		/// </summary>
		[GuiName("dBµV/m"), ScpiName("DBUVM"), PrefixNotAllowed]
		DecibelMicrovoltPerMeter,
		/// <summary>
		/// dBμA/m
		/// </summary>
		[GuiName("dBµA/m"), ScpiName("DBUAM"), PrefixNotAllowed]
		DecibelMicroamperePerMeter,
		/// <summary>
		/// dB(picotesla)
		/// </summary>
		[GuiName("dBpT"), ScpiName("DBPT"), PrefixNotAllowed]
		DecibelPicotesla,
		/// <summary>
		/// dB(G)
		/// </summary>
		[GuiName("dBG"), ScpiName("DBG"), PrefixNotAllowed]
		DecibelGauss,
		/// <summary>
		/// dBμA, no unit conversion
		/// </summary>
		[GuiName("dBμA"), PrefixNotAllowed]
		DecibelMicroampereNoConvert,

		// dBxx/MHz 

		/// <summary>
		/// dBmV/MHz
		/// </summary>	
		[GuiName("dBmV/MHz"), ScpiName("DBMV_MHZ"), PrefixNotAllowed]
		DecibelMillivoltPerMHz,
		/// <summary>
		/// dBmA/MHz
		/// </summary>
		[GuiName("dBmA/MHz"), ScpiName("DBMA_MHZ"), PrefixNotAllowed]
		DecibelMilliamperePerMHz,
		/// <summary>
		/// dBμV/MHz
		/// </summary>
		[GuiName("dBµV/MHz"), ScpiName("DBUV_MHZ"), PrefixNotAllowed]
		DecibelMicrovoltPerMHz,
		/// <summary>
		/// dBμA/MHz
		/// </summary>
		[GuiName("dBµA/MHz"), ScpiName("DBUA_MHZ"), PrefixNotAllowed]
		DecibelMicroamperePerMHz,
		/// <summary>
		/// dBpW/MHz
		/// </summary>
		[GuiName("dBpW/MHz"), ScpiName("DBPW_MHZ"), PrefixNotAllowed]
		DecibelPicowattPerMHz,
		/// <summary>
		/// dBμV/m/MHz
		/// </summary>
		[GuiName("dBµV/m/MHz"), ScpiName("DBUV_MMHZ"), PrefixNotAllowed]
		DecibelMicrovoltPerMeterPerMHz,
		/// <summary>
		/// dBμA/m/MHz
		/// </summary>
		[GuiName("dBµA/m/MHz"), ScpiName("DBUA_MMHZ"), PrefixNotAllowed]
		DecibelMicroamperePerMeterPerMHz,
		/// <summary>
		/// dBpT/MHz
		/// </summary>
		[GuiName("dBpT/MHz"), ScpiName("DBPT_MHZ"), PrefixNotAllowed]
		DecibelPicoteslaPerMHz,
		/// <summary>
		/// dBG/MHz
		/// </summary>
		[GuiName("dBG/MHz"), ScpiName("DBG_MHZ"), PrefixNotAllowed]
		DecibelGaussPerMHz,
		/// <summary>
		/// dBμA/MHz
		/// </summary>
		[GuiName("dBμA/MHz"), ScpiName("DMNC_MHZ"), PrefixNotAllowed]
		DecibelMicroampereNoConvertPerMHz,
		/// <summary>
		/// Delta
		/// </summary>
		[GuiName(""), ScpiName(""), PrefixNotAllowed]
		Delta,
	}

	/// <summary>
	/// Add the values here so we can set defaults for min/max/default query results.
	/// </summary>
	[UnitList]
	public enum QueryParameterValue
	{
		/// <summary>
		/// Minimum
		/// </summary>
		[ScpiName("MINimum")] Minimum,
		/// <summary>
		/// Default
		/// </summary>
		[ScpiName(""), GuiName("")] Default,
		/// <summary>
		/// Maximum
		/// </summary>
		[ScpiName("MAXimum")] Maximum
	}
	/// <summary>
	/// Unit for IRelativeAmplitudeParameter and IRelativeAmplitudeParameterArray.
	/// </summary>
	[UnitList]
	public enum RelativeAmplitudeUnit
	{
		/// <summary>
		/// dB
		/// </summary>
		[GuiName("dB"), ScpiName("DB"), PrefixNotAllowed]
		Decibel,
	}
	/// <summary>
	/// ResultState Enum.
	/// </summary>
	public enum ResultState
	{
		/// <summary>
		/// UnAvailable 
		/// </summary>
		UnAvailable,
		/// <summary>
		/// Updating
		/// </summary>
		Updating,
		/// <summary>
		/// Valid
		/// </summary>
		Valid,
		/// <summary>
		/// Questionable 
		/// </summary>
		Questionable

	}
	/// <summary>
	/// Used by SATimeUnit
	/// </summary>
	[UnitList]
	public enum SATimeUnit
	{
		/// <summary>
		/// Second
		/// </summary>	
		[GuiName("s"), ScpiName("S")]
		Second
	}
	/// <summary>
	/// Used by ISingleCont
	/// </summary>
	public enum SingleCont
	{
		/// <summary>
		/// Single Sweep
		/// </summary>
		Single,
		/// <summary>
		/// Continuous Sweep
		/// </summary>
		Continuous
	}
	/// <summary>
	/// Used by ITimeFreqParameter
	/// </summary>
	public enum TimeFrequencyUnit
	{
		/// <summary>
		/// Second
		/// </summary>
		Second,
		/// <summary>
		/// Hertz
		/// </summary>
		Hertz
	}

	/// <summary>
	/// String for on/off parameter
	/// </summary>
	public enum OnOffValue
	{
		/// <summary>
		/// On
		/// </summary>
		[ScpiName("ON")] On,
		/// <summary>
		/// Off
		/// </summary>
		[ScpiName("OFF")] Off
	}
	/// <summary>
	/// This enum contians resource that need to be set for default parameter.
	/// </summary>
	public  enum Resources
	{
		/// <summary>
		/// Dummy resource to initialize default parameter correctly.
		/// </summary>
		AsIs,
	}
}
