namespace Keysight.SA.Data.CdfExtensions
{
	using System;

	/// <summary>
	/// A single entry of a list power measurement.
	/// </summary>
	[Serializable]
	public struct ListPowerEntry
	{
		/// <summary>
		/// Analyzer frequency
		/// </summary>
		public double AnalyzerFrequency;

		/// <summary>
		/// Reference level
		/// </summary>
		public double ReferenceLevel;

		/// <summary>
		/// Reference attenuation
		/// </summary>
		public double ReferenceAttenuation;

		/// <summary>
		/// True when electronic attenuation is enabled
		/// </summary>
		public bool ElectronicAttenuationEnabled;

		/// <summary>
		/// Electronic attenuation
		/// </summary>
		public double ElectronicAttenuation;

		/// <summary>
		/// Filter type
		/// </summary>
		public FilterType FilterType;

		/// <summary>
		/// Resolution bandwidth
		/// </summary>
		public double Rbw;

		/// <summary>
		/// Video bandwidth
		/// </summary>
		public double Vbw;

		/// <summary>
		/// Measurement time
		/// </summary>
		public double MeasurementTime;

		/// <summary>
		/// Trigger level
		/// </summary>
		public int TriggerLevel;
	}
}
