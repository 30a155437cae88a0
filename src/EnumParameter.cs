using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using ScpiApi = Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Data.CdfExtensions;

namespace Keysight.SA.Data
{
	/// <summary>
	/// A parameter of an enumeration type.
	/// </summary>
	/// <seealso cref="Parameter&lt;TBase&gt;"/>
	public class EnumParameter : Parameter<SASimpleUIAdapter>, IEnumParameter
	{
		private EnumMemberInfoHashtable _Members;
		private Type _EnumType;

		/// <summary>
		/// Constructs an enum parameter that can handle all enum values enumType.
		/// </summary>
		/// <param name="enumType">An enum Type.</param>
		/// <param name="autoGenerateMembers">Whether to automatically generate member info objects.</param>
		/// <param name="displayNameGetMethod">A method that gets DisplayName dynamically.</param>
		/// <remarks>The value of <paramref name="autoGenerateMembers"/> will influence the
		/// Value of <see cref="IsGui"/>.</remarks>
		/// <seealso cref="DefaultValue"/>
		public EnumParameter (Type enumType, bool autoGenerateMembers = false, EnumDisplayNameDelegate displayNameGetMethod = null)
			: this(new SAEnumDataElement((Enum)Enum.GetValues(enumType).GetValue(0)), autoGenerateMembers, displayNameGetMethod)
		{
		}

		/// <summary>
		/// Constructs an enum parameter that can handle only the underlying enum type of defaultValue.
		/// The default value is set to the defaultValue.
		/// </summary>
		/// <param name="defaultValue">The default value of the Enum parameter.</param>
		/// <param name="autoGenerateMembers">Whether to automatically generate member info objects.</param>
		/// <param name="displayNameGetMethod">A method that gets DisplayName dynamically.</param>
		/// <remarks>The value of <paramref name="autoGenerateMembers"/> will influence the
		/// Value of <see cref="IsGui"/>.</remarks>
		/// <seealso cref="DefaultValue"/>
		protected EnumParameter (Enum defaultValue, bool autoGenerateMembers = false, EnumDisplayNameDelegate displayNameGetMethod = null)
			: this(new SAEnumDataElement(defaultValue), autoGenerateMembers, displayNameGetMethod)
		{
		}

		private bool _WrapAround = true;

		/// <summary>
		/// Constructs a parameter that can handle the underlying enum type of defaultValue.
		/// The default value is set to the defaultValue.
		/// </summary>
		/// <param name="dataElement">An initialized <see cref="SAEnumDataElement"/> object.</param>
		/// <param name="autoGenerateMembers">Whether to automatically generate member info objects.</param>
		/// <param name="displayNameGetMethod">A method that gets DisplayName dynamically.</param>
		/// <remarks>The value of <paramref name="autoGenerateMembers"/> will influence the
		/// Value of <see cref="IsGui"/>.</remarks>
		/// <seealso cref="DataElement"/>
		/// <seealso cref="Members"/>
		protected EnumParameter (SAEnumDataElement dataElement, bool autoGenerateMembers, EnumDisplayNameDelegate displayNameGetMethod)
			: base(dataElement)
		{
			// The enum type is taken from the factory default, so all values handled must be of
			// that exact type.
			_EnumType = dataElement.FactoryDefaultValue.GetType ();
			_WrapAround = true;

			if (autoGenerateMembers)
				Members = new EnumMemberInfoHashtable (dataElement.FactoryDefaultValue.GetType (), displayNameGetMethod);
			else
				Members = new EnumMemberInfoHashtable ();
		}

		#region cloning
		/// <summary>
		/// Clones this parameter as an EnumParameter.
		/// </summary>
		/// <param name="cloneValues">Whether to also copy current parameter values.</param>
		/// <param name="autoGenerateMembers">Whether to automatically generate member info objects.</param>
		/// <param name="displayNameGetMethod">A method that gets DisplayName dynamically.</param>
		/// <returns>An EnumParameter that simulates the characteristics (base class, IsFastEnough, etc.) of this parameter.</returns>
		public virtual IEnumParameter CreateSimilarEnumParameter (bool cloneValues = true, bool autoGenerateMembers = false, EnumDisplayNameDelegate displayNameGetMethod = null)
		{
			// Members are generated automatically only when values are not cloned, since cloning
			// replaces the members anyway.
			var clone = CreateSimilar(autoGenerateMembers && !cloneValues, displayNameGetMethod);
			if (cloneValues)
			{
				CloneMembersTo (clone);

				// Members are copied before the values so the clone already has member info when
				// its value is set.
				clone.DefaultValue = DefaultValue;
				clone.Value = Value;
			}

			return clone;
		}

		// CreateSimilar
		//
		// Description:
		// A factory method that creates an instance of a similar subclass of
		// EnumParameter.
		//
		// Paramters:
		// indicates whether to automatically generate member info objects
		//
		// Returns:
		// A object of the same type as this.
		//
		// Restrictions:
		// This method needs to create an instance of the current type with
		// all properties whose values can't be cloned (such as EnumType
		// and DataElement) initialized to the same values as this.
		//
		// This method does not clone Members and Value.
		//
		// You can call the super class' implementation of this method before
		// you do anything else to avoid getting yourself stuck in recursion!
		//
		// This method shouldn't be confused with CreateSimilarEnumParameter.
		// It doesn't get called by anyone except the clone mechanism.
		protected virtual EnumParameter CreateSimilar (bool autoGenerateMembers, EnumDisplayNameDelegate displayNameGetMethod)
		{
			return new EnumParameter(_EnumType, autoGenerateMembers, displayNameGetMethod);
		} // CreateSimilar

		/// <summary>
		/// Specifies whether the CloneMembersTo operation shall take place.
		/// </summary>
		/// <remarks>This property returns true by default.</remarks>
		protected virtual bool CanCloneMembers
		{
			get
			{
				return true;
			}
		}
		#endregion

		/// <summary>
		/// Clones the members of the EnumMemberInfoHashtable from one EnumParameter to another.
		/// </summary>
		private void CloneMembersTo (EnumParameter clone)
		{
			// avoid cloning process if clone member is false
			if (!this.CanCloneMembers)
				return;

			// reset all values
			clone.Members = new EnumMemberInfoHashtable ();

			// Copies each member with its default enable state as its current state, so the clone
			// starts as after a preset, not with this parameter's current enabled states.
			foreach (EnumMemberInfo info in Members.GetEnumMemberInfo ())
				clone.Members.Add (new EnumMemberInfo (info.EnumValue, info.NameInvariant, info.DisplayNameGetMethod, info.SCPIString, info.DefaultEnableState, info.DefaultEnableState));
		}

		/// <inheritdoc />
		protected override ScpiParameter OnCreateScpiParameter ()
		{
			// only auto generated enum parameters can be SCPIfied
			ScpiParameter scpi;

			if (Members.IsAutoGenerated)
			{
				scpi = new ScpiApi.EnumParameter (DataElement.InnerDataElement);
			}
			else
			{
				List<string> scpiStrings = new List<string> ();
				List<Enum> scpiValues = new List<Enum> ();

				foreach (DictionaryEntry entry in Members)
				{
					EnumMemberInfo memberInfo = (EnumMemberInfo)entry.Value;

					scpiStrings.Add (memberInfo.SCPIString);
					scpiValues.Add (memberInfo.EnumValue);
				}

				scpi = new SAScpiEnumParameter (DataElement.InnerDataElement, scpiStrings, scpiValues);
			}
			return scpi;
		}

		/// <inheritdoc />
		public new SAEnumDataElement DataElement
		{
			get
			{
				return (SAEnumDataElement)base.DataElement;
			}
		}

		/// <summary>
		/// Gets the type of enum that this parameter can work with.
		/// </summary>
		protected Type EnumType
		{
			get
			{
				return _EnumType;
			}
		}

		/// <summary>
		/// Gets or sets the member info cache that is handled by this parameter.
		/// </summary>
		public EnumMemberInfoHashtable Members
		{
			get
			{
				return _Members;
			}
			set
			{
				// The old table is unbound first so it no longer routes disabled state to this
				// parameter.
				if (_Members != null)
					_Members.UnbindParameter (this);

				_Members = value;

				if (_Members != null)
					_Members.BindParameter (this);
			}
		}

		/// <summary>
		/// Gets the EnumMemberInfo object for a specific value.
		/// </summary>
		/// <param name="enumValue">A value that can be handled by this parameter.</param>
		/// <returns>An EnumMemberInfo object or null.</returns>
		public virtual EnumMemberInfo GetEnumMemberInfo (Enum enumValue)
		{
			return _Members [enumValue];
		}

		/// <inheritdoc />
		protected bool ParseUsingMemberInfo (string s)
		{
			// Comparison is uppercase on both sides; NameInvariant uses the invariant culture
			// while the input and DisplayName use the current culture.
			var parseString = s.Trim ().ToUpper ();
			var parseSuccessful = false;

			foreach (DictionaryEntry memberEntry in _Members)
			{
				var memberInfo = memberEntry.Value as EnumMemberInfo;

				var nameUpper = memberInfo.NameInvariant.ToUpperInvariant ();
				// Match the actual Name of the member first.
				if (nameUpper == parseString)
				{
					Value = memberEntry.Key;
					parseSuccessful = true;
					break;
				}

				var displayNameUpper = memberInfo.DisplayName.ToUpper ();
				// Match against the Display Name of the member.
				if (displayNameUpper == parseString)
				{
					Value = memberEntry.Key;
					parseSuccessful = true;
					break;
				}
			}

			return parseSuccessful;
		}

		/// <inheritdoc />
		public override void Parse (string parseString)
		{
			try
			{
				// try to see if the parseString is composed of the value name
				Value = Enum.Parse (_EnumType, parseString, true /* case insensitive */);
			}
			catch
			{
				// Other wise try to see if the parse string is composed of displayname of the member info.
				if (!this.ParseUsingMemberInfo(parseString))
					throw new ArgumentException("parseString");
			}
		}

		/// <summary>
		/// Human readable string of this parameter.
		/// </summary>
		public override string ToString ()
		{
			if (Value != null)
				return Members[(Enum)Value].DisplayName;
			return "";
		}

		/// <inheritdoc />
		protected override void OnPreset ()
		{
			base.OnPreset ();

			foreach (DictionaryEntry m in Members)
			{
				EnumMemberInfo info = (EnumMemberInfo)m.Value;

				// Restores each member's preset enable state after the base preset.
				info.Enabled = info.DefaultEnableState;
			}
		}

		/// <inheritdoc />
		public override void StepUp ()
		{
			EnumMemberInfo[] memberInfos = _Members.GetEnumMemberInfo ();
			if (memberInfos.Length == 0)
				return;

			// A current value not found in the sorted members is treated as the first one, index
			// 0.
			int oldIndex = FindMemberInfoIndex (memberInfos);
			int newIndex = oldIndex + 1;

			if (WrapAround)
			{
				if (newIndex >= memberInfos.Length)
					newIndex = 0;

				// Stops after a full cycle; when no other member is enabled, newIndex returns to
				// oldIndex and the value stays unchanged.
				while (newIndex != oldIndex)
				{
					if (memberInfos[newIndex].Enabled)
						break;

					++newIndex;
					if (newIndex >= memberInfos.Length)
						newIndex = 0;
				}
			}
			else
			{
				// Without wrap-around, stepping past the last enabled member leaves the value
				// unchanged.
				while ((newIndex < memberInfos.Length) && (!memberInfos[newIndex].Enabled))
					++newIndex;
			}

			if (newIndex < memberInfos.Length)
			{
				Enum eNew = memberInfos[newIndex].EnumValue;
				// Compares boxed enum references, so equal values in separate boxes still count as
				// different and the value is assigned again.
				if (memberInfos [oldIndex].EnumValue != eNew)
					Value = eNew; // callee handles out-of-bounds
			}
		}

		/// <inheritdoc />
		public override void StepDown ()
		{
			EnumMemberInfo[] memberInfos = _Members.GetEnumMemberInfo ();
			if (memberInfos.Length == 0)
				return;

			int oldIndex = FindMemberInfoIndex (memberInfos);
			int newIndex = oldIndex - 1;

			if (WrapAround)
			{
				if (newIndex < 0)
					newIndex = memberInfos.Length - 1;

				// Walks backwards with wrap-around; if nothing else is enabled the value stays
				// unchanged.
				while (newIndex != oldIndex)
				{
					if (memberInfos[newIndex].Enabled)
						break;

					--newIndex;
					if (newIndex < 0)
						newIndex = memberInfos.Length - 1;
                }
			}
			else
			{
				// Without wrap-around, stepping below the first enabled member leaves the value
				// unchanged.
				while ((newIndex >= 0) && (!memberInfos[newIndex].Enabled))
					--newIndex;
			}

			if (newIndex >= 0)
			{
				Enum eNew = memberInfos[newIndex].EnumValue;
				if (memberInfos [oldIndex].EnumValue != eNew)
					Value = eNew; // callee handles out-of-bounds
			}
		}

		/// <summary>
		/// Finds index of a EnumMemberInfo object by its value.
		/// </summary>
		/// <param name="memberInfos">An displayable array of EnumMemberInfo objects.</param>
		/// <returns>Index of an EnumMemberInfo object (0 by default).</returns>
		private int FindMemberInfoIndex (EnumMemberInfo[] memberInfos)
		{
			int oldIndex = 0;
			int value = 0;

			// A value that cannot be converted to int is treated as 0.
			try
			{
				if (Value != null)
					value = Convert.ToInt32 (Value);
			}
			catch (Exception)
			{
			}

			for (int i = 0; i < memberInfos.Length; ++i)
			{
				if (Convert.ToInt32 (memberInfos [i].EnumValue) == value)
				{
					oldIndex = i;
					break;
				}
			}
			return oldIndex;
		}

		/// <inheritdoc />
		protected override object ValueAsObject
		{
			get
			{
				return base.ValueAsObject;
			}
			set
			{
				// An int assignment is turned into a value of this parameter's enum type before it
				// reaches the base class.
				if (value is int)
					value = Enum.ToObject (_EnumType, (int)value);

				base.ValueAsObject = value;
			}
		}

		/// <inheritdoc />
		protected override object ValueLockedAsObject
		{
			get
			{
				return base.ValueLockedAsObject;
			}
		}

		/// <inheritdoc />
		public bool WrapAround
		{
			get
			{
				return _WrapAround;
			}
			set
			{
				_WrapAround = value;
			}
		}
	}
}
