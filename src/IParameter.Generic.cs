using System;

namespace Keysight.SA.Data
{
	#region Base Interfaces
	/// <summary>
	/// All parameter should implement this interface.
	/// </summary>
	/// <typeparam name="TVal">Interger, Double, or String</typeparam>
	public interface IParameter<TVal> : Ccl.Api.UI.IParameter, IDataObject, IScpiFactoryObject, ISetting
	{		
		/// <summary>
		/// Default value to be used when user preset
		/// </summary>
		TVal DefaultValue { get; set; }

		/// <summary>
		/// Returns true if value is valid.
		/// </summary>
		/// <param name="value">TVal</param>
		/// <returns>True or False</returns>
		bool IsValid(TVal value);

		/// <summary>
		/// Returns the IParameterArray object that contains this parameter.
		/// </summary>
		IParameterArray<TVal> ParameterArrayTypedValue { get; }

		/// <summary>
		/// Gets the value of this parameter prior to being changed since it was 
		/// last set without validation or undo/redo=
		/// </summary>
		TVal PreviousValue { get; }

		/// <summary>
		/// Gets or sets value of this parameter.
		/// </summary>
		TVal Value { get; set; }

		/// <summary>
		/// Returns the locked version of the value - for details see 
		/// RequestExclusiveUi.
		/// </summary>
		TVal ValueLocked { get; }

		/// <summary>
		/// Sets the Value property without stalling the caller and returns 
		/// immediately.  Use in the UI thread where stalling the thread will 
		/// cause the GUI to temporarily freeze and can lead to user 
		/// unfriendliness.  Blocking the GUI prevents the GUI from accepting 
		/// user input, so this call also protects against inadvertently opening
		/// a new dialog and more than one modal dialog being open at the same 
		/// time
		/// </summary>
		/// <param name="value">Parameter value</param>
		void AsyncSetValue(TVal value);

		/// <summary>
		/// Validates this parameter.  Force initialization and the inner
		/// constraint determination mechanism.
		/// </summary>
		/// <param name="value">Parameter value</param>
		/// <returns>Validated Value.</returns>
		TVal Validate(TVal value);
	}
	#endregion

	#region Patch for Not Fully Implement with the IParamter Interface
	/// <summary>
	/// A scpi factory object is an object that provides scpi binding
	/// </summary>
	public interface IScpiFactoryObject
	{
		/// <summary>
		/// Event occurred when Object Enable or Disable Mnemonic changed.
		/// </summary>
		event EventHandler EnabledChanged;

		/// <summary>
		/// Creates this object's SCPI tree node.
		/// </summary>
		/// <param name="mnemonic">Scpi mnemonic</param>
		/// <param name="isCommand">Create a command</param>
		/// <param name="isQuery">Create a query</param>
		/// <param name="numericSuffix">Scpi numeric suffix</param>
		/// <param name="useMinimumAsDefault">
		/// true to use the minimum as default for this parameter.
		/// </param>
		/// <returns>Created ScpiNode</returns>
		Ccl.Api.UI.Scpi.ScpiNode CreateScpiNode(
			string mnemonic,
			bool isCommand = true,
			bool isQuery = true,
			CdfExtensions.SANumericSuffixDataElement numericSuffix = null,
			bool useMinimumAsDefault = false);

		/// <summary>
		/// Set or read whether Mnemonic is visible.
		/// </summary>
		bool CustomerVisible { get; set; }

		/// <summary>
		/// Controls whether this SCPI object responds to messages. 
		/// Disabled objects do not respond to SCPI messages.
		/// You can also use scpiNode.IsEnabled.
		/// See DisabledErrorMessage and DisabledErrorNumber
		/// </summary>
		bool Enabled { get; set; }

		/// <summary>
		/// Error messages that are returned when this object is disabled and 
		/// receives a SCPI message.
		/// </summary>
		string DisabledErrorMessage { get; set; }

		/// <summary>
		/// Error number that is returned when this object is disabled and 
		/// receives a SCPI message. 
		/// </summary>
		Ccl.Api.ScpiStatusNumber DisabledErrorNumber { get; set; }

		/// <summary>
		/// Object has already created its ScpiNode.
		/// </summary>
		bool WasScpiNodeCreated { get; }
	}

	/// <summary>
	/// Indicates that this object allows wrap around. 
	/// </summary>
	public interface IWrapAround
	{
		/// <summary>
		/// Gets/sets the value indicating whether wrap around is enabled for 
		/// this parameter. True when wrap around is enabled.
		/// </summary>
		bool WrapAround
		{
			// Both accessors are required, so every implementation must let callers switch
			// wrap-around on and off at run time; a read-only flag does not satisfy this
			// interface.
			get;
			// The setter only records whether wrap-around is enabled; how an out-of-range value is
			// brought back into range is left to the implementing parameter, and this contract
			// imposes no range of its own. Code that depends on clamping at the limits should
			// check this flag first, since a parameter that also implements this interface may
			// wrap instead.
			set;
		}
	}

	/// <summary>
	/// Setting is a user preference.
	/// Change in Setting will not go into Undo/Redo stack.
	/// It's usually an initial setting of measurement. 
	/// </summary>
	public interface ISetting
	{
		/// <summary>
		/// Event of KeyChanged.
		/// </summary> 
		event EventHandler KeyChanged;

		/// <summary>
		/// Name throughout the Setting Tree
		/// </summary>
		string Key { get; set; }

		/// <summary>
		/// DEPRECATED - In versions 1.3.0 and later, the CCL handles resetting
		/// all Settings.
		/// </summary>
		void Preset();

		/// <summary>
		/// Reserved for IO type.
		/// </summary>
		int SaveRecallType { get; set; }
	} 	
	#endregion
}
