#define TRACE
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Keysight.Ccl.Api;
using Keysight.SA.Hooks;

namespace Keysight.SA.Data
{
	/// <summary>
	/// This class describes members of parameters of enumeration types.
	/// </summary>
	public class EnumMemberInfo : HookEnumMemberInfo, IComparable<EnumMemberInfo>
	{
		private DisableGroup _DisableGroup;
		private Enum m_enumValue;
		private EnumDisplayNameDelegate m_displayNameDelegate;
		private string m_displayName;
		private string m_scpiString = string.Empty;
		private int m_order;

		/// <summary>
		/// Constructs a Member Info for an enum
		/// </summary>
		/// <param name="enumvalue">Enum value of this member info.</param>
		/// <param name="name">Display name of this enum (can be null)</param>
		/// <param name="scpiString">SCPI String for this member.</param>
		/// <param name="enabled">Whether this member info is enabled.</param>
		/// <param name="defaultEnabled">The default value of the enabled property.</param>
		public EnumMemberInfo (Enum enumvalue, string name, string scpiString, bool enabled, bool defaultEnabled = true)
			: this(enumvalue, name, null, scpiString, enabled, defaultEnabled)
		{
		}

		private bool m_defaultEnableState = true;

		private ArrayList _Parameters = new ArrayList ();

		/// <summary>
		/// Constructs a Member Info for an enum
		/// </summary>
		/// <param name="enumvalue">Enum value of this member info.</param>
		/// <param name="name">Display name of this enum (can be null)</param>
		/// <param name="displayNameDelegate">displayNameDelegate if required.</param>
		/// <param name="scpiString">SCPI String for this member.</param>
		/// <param name="enabled">Whether this member info is enabled.</param>
		/// <param name="defaultEnabled">The default value of the enabled property.</param>
		public EnumMemberInfo (Enum enumvalue, string name, EnumDisplayNameDelegate displayNameDelegate, string scpiString, bool enabled, bool defaultEnabled = true)
		{
			m_enumValue = enumvalue;
			// The disable group is created before anything reads or sets its state below.
			_DisableGroup = CreateDisableGroup (Resources.AsIs, string.Empty);
			// An empty or null name falls back to the enum member's identifier, so NameInvariant
			// is never empty for a defined member.
			m_displayName = string.IsNullOrEmpty (name) ? enumvalue.ToString () : name;
			m_displayNameDelegate = displayNameDelegate;
			// Goes through the property so a null SCPI string is stored as an empty string.
			SCPIString = scpiString;
			// Order defaults to the numeric value of the enum, so unsorted members follow
			// declaration values; the overloads taking an explicit order replace it afterwards.
			Order = Convert.ToInt32 (enumvalue);
			// The current state follows enabled, and defaultEnabled is kept for the next preset.
			_DisableGroup.Disabled = !enabled;
			m_defaultEnableState = defaultEnabled;
		}

		/// <summary>
		/// Constructs a Member Info for an enum
		/// </summary>
		/// <param name="enumvalue">Enum value of this member info.</param>
		/// <param name="name">Display name of this enum (can be null)</param>
		/// <param name="scpiString">SCPI String for this member.</param>
		/// <param name="enabled">Whether this member info is enabled.</param>
		/// <param name="val">Order ...</param>
		/// <param name="defaultEnabled">The default value of the enabled property.</param>
		public EnumMemberInfo (object enumvalue, string name, string scpiString, int val, bool enabled, bool defaultEnabled = true)
			: this((Enum)enumvalue, name, null, scpiString, enabled, defaultEnabled)
		{
			// Replaces the order derived from the enum value and raises OrderChanged if the two
			// differ.
			Order = val;
		}

		/// <summary>
		/// Constructs a Member Info for an enum
		/// </summary>
		/// <param name="enumvalue">Enum value of this member info.</param>
		/// <param name="name">Display name of this enum (can be null)</param>
		/// <param name="displayNameDelegate">displayNameDelegate if required.</param>
		/// <param name="scpiString">SCPI String for this member.</param>
		/// <param name="enabled">Whether this member info is enabled.</param>
		/// <param name="val">Order ...</param>
		/// <param name="defaultEnabled">The default value of the enabled property.</param>
		public EnumMemberInfo (object enumvalue, string name, EnumDisplayNameDelegate displayNameDelegate, string scpiString, int val, bool enabled, bool defaultEnabled = true)
			: this((Enum)enumvalue, name, displayNameDelegate, scpiString, enabled, defaultEnabled)
		{
			Order = val;
		}

		/// <summary>
		/// Happens as the IEnabled property changes.
		/// </summary>
		public event EventHandler EnabledChanged;

		/// <summary>
		/// Invokes the EnabledChanged event
		/// </summary>
		/// <param name="e">standard event arguments</param>
		protected virtual void OnEnabledChanged (EventArgs e)
		{
			if (EnabledChanged != null)
				EnabledChanged (this, e);
		}

		/// <summary>
		/// Gets or sets how enabled this value for an enum. If not enabled, it cannot be
		/// selected. In some cases it might be grayed out.
		/// </summary>
		public virtual bool Enabled
		{
			get
			{
				return !_DisableGroup.Disabled;
			}
			set
			{
				// EnabledChanged is raised only on a real transition, so repeated assignments of
				// the same value stay silent.
				if (Enabled != value)
				{
					_DisableGroup.Disabled = !value;

					OnEnabledChanged (EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets/Sets Error Message when this value is not applicable
		/// </summary>
		public string DisabledErrorMessage
		{
			get
			{
				// The message is read with the invariant culture, whatever culture was used to set
				// it.
				return _DisableGroup.GetCustomStatusMessage(System.Globalization.CultureInfo.InvariantCulture);
				
			}
			set
			{
				SetCustomStatusMessage(_DisableGroup, Resources.AsIs, value);
			}
		}

		/// <summary>
		/// Gets/Sets Error Number when this value is not applicable
		/// </summary>
		public ScpiStatusNumber DisabledErrorNumber
		{
			get
			{
				return _DisableGroup.DisabledErrorNumber;
			}
			set
			{
				SetCustomStatusNumber(_DisableGroup, value);
			}
		}


		/// <summary>
		/// This property defines whether this enum member info should be enabled at IFPreset and Preset.
		/// </summary>
		public bool DefaultEnableState
		{
			get
			{
				return m_defaultEnableState;
			}
			set
			{
				m_defaultEnableState = value;
				// Applying the default also changes the current state, so setting the default from
				// the constructor or a preset both enables or disables the member immediately.
				Enabled = value;
			}
		}

		/// <summary>
		/// Gets the enum value that this member info is made for.
		/// </summary>
		public virtual Enum EnumValue
		{
			get
			{
				return m_enumValue;
			}
		}

		/// <summary>
		/// Occurs when this object's display name changes.
		/// </summary>
		public event EventHandler DisplayNameChanged;

		/// <summary>
		/// Occurs when this object's DisplayNameGetMethod changes.
		/// </summary>
		public event EventHandler DisplayNameGetMethodChanged;

		/// <summary>
		/// Fires the DisplayNameChanged event.
		/// </summary>
		/// <param name="e">An standard EventArgs class.</param>
		/// <seealso cref="DisplayNameChanged"/>
		protected virtual void OnDisplayNameChanged (EventArgs e)
		{
			if (DisplayNameChanged != null)
				DisplayNameChanged (this, e);
		}

		/// <summary>
		/// Fires the DisplayNameGetMethodChanged event.
		/// </summary>
		/// <param name="e">An standard EventArgs class.</param>
		/// <seealso cref="DisplayNameGetMethodChanged"/>
		protected virtual void OnDisplayNameGetMethodChanged (EventArgs e)
		{
			if (DisplayNameGetMethodChanged != null)
				DisplayNameGetMethodChanged (this, e);
		}

		/// <summary>
		/// Gets or sets the method that would be called upon getting the DisplayName of this member.
		/// When set, DisplayName will return the result of this method but  when set, DisplayName is called.
		/// </summary>
		/// <seealso cref="DisplayName"/>
		/// <remarks>When getting the DisplayName of this member through the DisplayName property of this member,
		/// this method is called, if and only if this property is non-null and does not return a null
		/// or emptry string value.</remarks>
		public EnumDisplayNameDelegate DisplayNameGetMethod
		{
			get
			{
				return m_displayNameDelegate;
			}
			set
			{
				// The new delegate is stored before the change event fires, so handlers see it.
				if (m_displayNameDelegate != value)
				{
					m_displayNameDelegate = value;
					OnDisplayNameGetMethodChanged (EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets whether the DisplayName of this member is dynamic.
		/// </summary>
		/// <seealso cref="DisplayNameGetMethod"/>
		/// <seealso cref="DisplayName"/>
		public bool DisplayNameIsDynamic
		{
			get
			{
				return m_displayNameDelegate != null;
			}
		}

		/// <summary>
		/// Human readable String that describes this enum value. Value might be empty
		/// or null.
		/// </summary>
		public string DisplayName
		{
			get
			{
				string result = m_displayName;

				if (m_displayNameDelegate != null)
				{
					// A throwing delegate is traced and ignored, and the stored name is returned
					// instead, so DisplayName never throws because of the delegate.
					try
					{
						result = m_displayNameDelegate(m_enumValue);
						// A null or empty result from the delegate falls back to the stored name.
						if (string.IsNullOrEmpty(result))
							result = m_displayName;
					}
					catch (Exception excp)
					{
						Trace.WriteLine(string.Format("{0} while invoking DisplayNameGetMethod: {1}", excp.GetType().Name, excp.Message), GetType().Name + ":" + m_enumValue.ToString());
					}
				}

				return result;
			}
			set
			{
				if (m_displayName != value)
				{
					// Assigning null or empty restores the enum identifier rather than storing an
					// empty name.
					if (!string.IsNullOrEmpty(value))
					{
						m_displayName = value;
					}
					else
					{
						m_displayName = m_enumValue.ToString();				
					}
					OnDisplayNameChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Returns the stored name without consulting the display name delegate; used for cloning
		/// and for culture-independent parsing.
		/// </summary>
		internal string NameInvariant
		{
			get
			{
				return m_displayName;
			}
		}

		/// <summary>
		/// Method to enable parameters to bind their "DisabledParameter" to this
		/// EnumMemberInfo
		/// </summary>
		public void BindParameter (EnumParameter parameter)
		{
			// The member joins the parameter's disable group for this value, so the parameter can
			// report the value as disabled while this member is disabled.
			_DisableGroup.Add(parameter.DataElement.GetDisableGroupMember(EnumValue));

			_Parameters.Add (parameter);
		}

		/// <summary>
		/// Method to enable parameters to unbind their "DisabledParameter" from
		/// this EnumMemberInfo.
		/// </summary>
		public void UnbindParameter (EnumParameter parameter)
		{
			// Unbinding mirrors BindParameter; the same group member is looked up again by
			// EnumValue and removed.
			_Parameters.Remove (parameter);

			_DisableGroup.Remove(parameter.DataElement.GetDisableGroupMember(EnumValue));
		}


		/// <summary>
		/// Occurs when the SCPI string of this member info has changed.
		/// </summary>
		public event EventHandler SCPIStringChanged;

		/// <summary>
		/// Method that raises the SCPIStringChanged event.
		/// </summary>
		/// <param name="e">Standard EventArgs</param>
		protected virtual void OnScpiStringChanged (EventArgs e)
		{
			if (SCPIStringChanged != null)
				SCPIStringChanged (this, e);
		}

		/// <summary>
		/// Gets or sets a string that can be used in a SCPI interface
		/// as the proper way of specifying the enum value that this member info is
		/// about. Can be null (e.g. used by some calibration widgets).
		/// </summary>
		public string SCPIString
		{
			get
			{
				return m_scpiString;
			}
			set
			{
				if (m_scpiString != value)
				{
					// Null is normalised to an empty string, but the change check compares the raw
					// value, so assigning null when the string is already empty still raises the
					// event.
					if (value != null)
						m_scpiString = value;
					else
						m_scpiString = string.Empty;

					OnScpiStringChanged (EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Occurs when the order changes.
		/// </summary>
		public event EventHandler OrderChanged;

		/// <summary>
		/// Raises the OrderChanged event.
		/// </summary>
		/// <param name="e">Standard EventArgs</param>
		protected virtual void OnOrderChanged (EventArgs e)
		{
			if (OrderChanged != null)
				OrderChanged (this, e);
		}

		/// <summary>
		/// Gets or sets the order (i.e. sortation index) of this enum (usually follows natural numbers)
		/// </summary>
		public virtual int Order
		{
			get
			{
				return m_order;
			}
			set
			{
				if (m_order != value)
				{
					m_order = value;
					OnOrderChanged (EventArgs.Empty);
				}
			}
		}

		/// <inheritdoc />
		public override string ToString ()
		{
			return string.Format ("Order: {0}, Enum: {1} ({2}), SCPI: {3}, Name: {4}"
				, m_order, m_enumValue.ToString (), Convert.ToInt32 (m_enumValue), m_scpiString, m_displayName);
		}

		#region IComparable<EnumMemberInfo> Members

		/// <inheritdoc />
		public int CompareTo (EnumMemberInfo other)
		{
			// first try Order
			int result = m_order.CompareTo (other.m_order);
			// Members with equal Order are tie-broken by numeric enum value, so two distinct
			// values compare equal only if both order and value match.
			if (result != 0) // not equal
				return result;

			// then try enum value
			result = Convert.ToInt32 (m_enumValue).CompareTo (Convert.ToInt32 (other.m_enumValue));
			// Enum values whose numbers exceed the int range make Convert.ToInt32 throw here.
			return result;
		}

		#endregion

	}

	/// <summary>
	/// This is a sorted cache of enums with enum values as key and instances of EnumMemberInfo as values.
	/// </summary>
	public sealed class EnumMemberInfoHashtable : DictionaryBase
	{
		private bool _IsAutoGenerated = false;

		private ArrayList _Parameters = new ArrayList ();

		/// <summary>
		/// Constructs an empty EnumMemberInfoHashtable. This table needs to be filled manually.
		/// </summary>
		public EnumMemberInfoHashtable ()
		{
			_IsAutoGenerated = false;
		}

		/// <summary>
		/// Constructs an EnumMemberInfoHashtable for the members in enum type.
		/// </summary>
		/// <param name="enumType">The enum to add entries for.</param>
		/// <param name="displayNameGetMethod">A method that gets DisplayName dynamically.</param>
		public EnumMemberInfoHashtable (Type enumType, EnumDisplayNameDelegate displayNameGetMethod = null)
		{
			// Every value of the enum type gets a member, enabled by default, ordered by its
			// numeric value.
			foreach (EnumValueAttributeEntry val in EnumAttribCache.DefaultInstance.GetEnumValueEntries(enumType))
			{
				EnumMemberInfo info = new EnumMemberInfo (val.Value, val.GuiName, displayNameGetMethod, val.ScpiName, Convert.ToInt32 (val.Value), true, true);
				Add (info);
			}

			// Set after filling so the flag reflects that the members came from the enum type
			// itself; OnCreateScpiParameter relies on it.
			_IsAutoGenerated = true;
		}

		/// <summary>
		/// Adds a new member to the collection.
		/// </summary>
		/// <param name="info">The member to add to the collection.</param>
		public void Add (EnumMemberInfo info)
		{
			IDictionary d = this;

			// Goes through IDictionary so DictionaryBase runs OnInsert and binds the already
			// attached parameters; adding a duplicate value throws.
			d.Add (info.EnumValue, info);
		}

		/// <summary>
		/// Adds predefined member information regarding a value of the underlying enum type to the dictionary. This method only works
		/// when this block is constructed with a valid type. 
		/// </summary>
		/// <param name="value">Value to add member info for.</param>
		/// <param name="displayNameGetMethod">A method that gets DisplayName dynamically.</param>
		/// <param name="enabled">Whether this member should be enabled at start.</param>
		public void AddMember (Enum value, EnumDisplayNameDelegate displayNameGetMethod, bool enabled = true)
		{
			AddMember (value, Convert.ToInt32 (value), displayNameGetMethod, enabled);
		}

		/// <summary>
		/// Adds predefined member information regarding a value of the underlying enum type to the dictionary. This method only works
		/// when this block is constructed with a valid type. 
		/// </summary>
		/// <param name="value">Value to add member info for.</param>
		/// <param name="valueInt">The int value of the enum member. Used for sorting.</param>
		/// <param name="displayNameGetMethod">A method that gets DisplayName dynamically.</param>
		/// <param name="enabled">Whether this member should be enabled at start.</param>
		public void AddMember (Enum value, int valueInt, EnumDisplayNameDelegate displayNameGetMethod, bool enabled = true)
		{
			// The entry supplies the GUI name and SCPI mnemonic from the enum attributes; valueInt
			// only sets the sort order.
			EnumValueAttributeEntry entry = EnumAttribCache.DefaultInstance.GetEnumValueEntry (value);

			EnumMemberInfo info = new EnumMemberInfo (entry.Value, entry.GuiName, displayNameGetMethod,
				entry.ScpiName, valueInt, enabled, enabled);

			Add (info);
		}

		/// <summary>
		/// Returns an array sorted by order.
		/// </summary>
		/// <returns>An array of sorted EnumMemberInfo objects.</returns>
		public EnumMemberInfo[] GetEnumMemberInfo ()
		{
			// Sorting uses EnumMemberInfo.CompareTo, so the result is ordered by Order and then by
			// numeric value.
			SortedList<EnumMemberInfo, EnumMemberInfo> sortedList = new SortedList<EnumMemberInfo, EnumMemberInfo> ();

			foreach (EnumMemberInfo m in InnerHashtable.Values)
			{
				// Members comparing equal under CompareTo are kept once only, so such duplicates
				// disappear from the sorted array.
				if (!sortedList.ContainsKey (m))
					sortedList.Add (m, m);
			}

			var result = new EnumMemberInfo[sortedList.Count];
			sortedList.Values.CopyTo (result, 0);

			return result;
		}

		/// <summary>
		/// Gets or sets the EnumMemberInfo entry for a value. If not found, null.
		/// </summary>
		public EnumMemberInfo this [Enum enumValue] {
			get
			{
				// Returns null when the value has no member.
				return (EnumMemberInfo)InnerHashtable [enumValue];
			}

			set
			{
				// Writing through the indexer runs the DictionaryBase set hooks, so bindings move
				// from the old member to the new one.
				((IDictionary)this) [enumValue] = value;
			}
		}

		/// <summary>
		/// Gets whether this member info has been automatically generated.
		/// </summary>
		public bool IsAutoGenerated
		{
			get
			{
				return _IsAutoGenerated;
			}
		}

		/// <summary>
		/// Causes all EnumMemberInfo in this collection to bind their parameter.
		/// </summary>
		/// <param name="parameter">An BuiltInEnumParameter.</param>
		/// <seealso cref="EnumMemberInfo.BindParameter"/>
		public void BindParameter (EnumParameter parameter)
		{
			foreach (EnumMemberInfo info in InnerHashtable.Values)
				info.BindParameter (parameter);

			// The parameter is remembered so members inserted later are bound to it in OnInsert.
			_Parameters.Add (parameter);
		}

		/// <summary>
		/// Causes all EnumMemberInfo in this collection to unbind their parameter from this.
		/// </summary>
		/// <param name="parameter">An BuiltInEnumParameter.</param>
		/// <seealso cref="EnumMemberInfo.UnbindParameter"/>
		public void UnbindParameter (EnumParameter parameter)
		{
			// Removed from the list first so no later insertion binds it again while members are
			// being unbound.
			_Parameters.Remove (parameter);

			foreach (EnumMemberInfo info in InnerHashtable.Values)
				info.UnbindParameter (parameter);
		}

		/// <summary>
		/// Undoes all the binding between its parameters and properties.
		/// </summary>
		protected override void OnClear ()
		{
			// DictionaryBase calls this before clearing, so the members are still present and can
			// be unbound.
			base.OnClear ();

			foreach (EnumMemberInfo info in this.InnerHashtable.Values)
				foreach (EnumParameter param in _Parameters)
					info.UnbindParameter(param);
		}

		/// <summary>
		/// Causes every parameter that has been added to this dictionary
		/// to bind to the member info.
		/// </summary>
		protected override void OnInsert (object key, object value)
		{
			// The type check happens before insertion so a wrong value never enters the table.
			if ((value is EnumMemberInfo) == false)
				throw new ArgumentException ("Only objects of type Keysight.SA.Data.EnumMemberInfo can be contained in this collection.");

			base.OnInsert (key, value);

			EnumMemberInfo info = (EnumMemberInfo)value;
			foreach (EnumParameter param in _Parameters)
				info.BindParameter(param);
		}

		/// <summary>
		/// Causes every parameter that has been added to this dictionary
		/// to unbind from the member info.
		/// </summary>
		protected override void OnRemove (object key, object value)
		{
			// OnRemove runs before the entry is removed, and every known parameter is unbound from
			// the leaving member.
			base.OnRemove (key, value);

			EnumMemberInfo info = (EnumMemberInfo)value;
			foreach (EnumParameter param in _Parameters)
				info.UnbindParameter(param);
		}

		/// <summary>
		/// Ensures bindings are up-to-date when old values are over-ridden.
		/// </summary>
		protected override void OnSetComplete (object key, object oldValue, object newValue)
		{
			if ((newValue is EnumMemberInfo) == false)
				throw new ArgumentException ("Only objects of type Keysight.SA.Data.EnumMemberInfo can be contained in this collection.");

			base.OnSetComplete (key, oldValue, newValue);

			// For a new key DictionaryBase passes a null oldValue, which has nothing to unbind.
			EnumMemberInfo infoOld = (EnumMemberInfo)oldValue;
			EnumMemberInfo infoNew = (EnumMemberInfo)newValue;

			foreach (EnumParameter param in _Parameters)
			{
				if (infoOld != null)
					infoOld.UnbindParameter(param);
				infoNew.BindParameter(param);
			}
		}

		/// <summary>
		/// Removes the EnumMemberInfo that corresponds to a value.
		/// </summary>
		public void Remove (Enum enumValue)
		{
			IDictionary d = this;
			d.Remove (enumValue);
		}
	}
}
