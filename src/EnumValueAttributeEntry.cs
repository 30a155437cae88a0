using System;
using System.Reflection;
using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{
	/// <summary>
	/// This class manages asking enum members for attributes and
	/// getting hold of their underlying values.
	/// </summary>
	/// <seealso cref="EnumAttributeCache&lt;TValAttrEntryType&gt;"/>
	public class EnumValueAttributeEntry
	{
		private bool _initialized;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public EnumValueAttributeEntry()
		{
		}

		/// <summary>
		/// Initializes the other properties of a new instnace of type EnumValueAttributeEntry. Can only be called once per instance.
		/// </summary>
		/// <param name="value">An instance of type System.Enum that this object will contain information about.</param>
		/// <remarks>Once this method is called one time, subsequent calls are ignored.</remarks>
		public virtual void Initialize(Enum value)
		{
			// do not allow more than one initialization
			if (_initialized) return;

			// Marked before the work so a second call is ignored even if this one throws part way.
			_initialized = true;

			Value = value;
			// Enum values outside the int range keep only their low 32 bits here.
			ValueAsInt = unchecked((int)Convert.ToInt64(value));

			// initial our attribute entries
			GuiNameAttr = null;
			ScpiNameAttr = null;

			// required to set GuiNameAttr once
			GetGuiName(value);

			// required to set ScpiNameAttr once
			GetScpiMnemonic(value);
		}

		/// <summary>
		/// Gets the value of the <see cref="GuiNameAttribute.LongForm"/> field of the <see cref="GuiName"/> attribute.
		/// </summary>
		public string GuiName { get; private set; }

		/// <summary>
		/// Gets the <see cref="GuiNameAttribute"/> attribute for its <see cref="Value"/>.
		/// </summary>
		public GuiNameAttribute GuiNameAttr { get; private set; }

		/// <summary>
		/// Gets the string that represents the SCPI mnemonic for the <see cref="Value"/>.
		/// </summary>
		public string ScpiName { get; private set; }

		/// <summary>
		/// Gets the <see cref="ScpiNameAttribute"/> attribute for its <see cref="Value"/>.
		/// </summary>
		public ScpiNameAttribute ScpiNameAttr { get; private set; }

		/// <summary>
		/// Gets the instance of an enumeration type represented by this object.
		/// </summary>
		public Enum Value { get; private set; }

		/// <summary>
		/// Gets the integer value of the <see cref="Value"/>.
		/// </summary>
		public int ValueAsInt { get; private set; }

		/// <summary>
		/// Gets the human readable name for the <see cref="Value"/> from 
		/// <see cref="Keysight.Ccl.Api.UI.GuiNameAttribute.LongForm"/>.
		/// </summary>
		/// <param name="enumValue">The enum value whose <see cref="GuiName"/> attribute shall be returned.</param>
		/// <see cref="GuiNameAttribute"/>
		private void GetGuiName(Enum enumValue)
		{
			Type type = enumValue.GetType();

			string valueName;

			FieldInfo fi = enumValue.GetType().GetField(enumValue.ToString());
            
			// Only the first GuiName attribute is used; without one, the enum identifier becomes
			// the GUI name.
			GuiNameAttribute[] attrs = (GuiNameAttribute[])fi?.GetCustomAttributes(typeof(GuiNameAttribute), false);
            
			// check for required enum value attribute                
			if (attrs == null || attrs.Length == 0)
			{
				// if there isn't a GuiName attribute use the name of the enum value instead
				valueName = Enum.GetName(type, enumValue) ?? enumValue.ToString();
			}
			else
			{
				GuiNameAttr = attrs[0];
				valueName = GuiNameAttr.LongForm;
			}
			GuiName = valueName;
		}

		/// <summary>
		/// Gets the SCPI mnemonic for the <see cref="Value"/> from 
		/// <see cref="Keysight.Ccl.Api.UI.ScpiNameAttribute.LongForm"/>.
		/// </summary>
		/// <param name="enumValue">The enum value whose <see cref="ScpiName"/> attribute shall be returned.</param>
		/// <see cref="ScpiNameAttribute"/>
		private void GetScpiMnemonic(Enum enumValue)
		{
			string valueName;

			FieldInfo fi = enumValue.GetType().GetField(enumValue.ToString());
			ScpiNameAttribute[] attrs =
				(ScpiNameAttribute[])fi?.GetCustomAttributes(typeof(ScpiNameAttribute), false);

			// check for required enum value attribute                
			if (attrs == null || attrs.Length == 0)
			{
				// A member without a ScpiName attribute has a null SCPI mnemonic.
				valueName = null;
			}
			else
			{
				ScpiNameAttr = attrs[0];
				if (ScpiNameAttr.ShortForm == null)
				{
					valueName = ScpiNameAttr.LongForm;
				}
				else
				{
					// do some modifications to the SCPI Long form 
					// so that we include the short form in upper case,
					// and the remainder in lower case.
					string shortForm = ScpiNameAttr.ShortForm;
					string longForm = ScpiNameAttr.LongForm;
					// The long form must start with the short form and be at least as long. For
					// example, short form "FREQ" and long form "frequency" give "FREQuency".
					string longFormRest = longForm.Substring(shortForm.Length, longForm.Length - shortForm.Length).ToLower();
					valueName = shortForm.ToUpper() + longFormRest.ToLower();
				}
			}
			ScpiName = valueName;
		}

		/// <summary>
		/// Type converter to text.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}: Int: {1}, GUI: {2}, SCPI: {3}", Value, ValueAsInt, GuiName, ScpiName);
		}
	}
}
