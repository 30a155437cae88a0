/*
 * Builds a two-member enumeration parameter for Auto and Man, starting at Auto. Each member's
 * display name comes from an optional static delegate, falling back to fixed text when none is
 * set.
 */
using System;

namespace Keysight.SA.Data
{
	public sealed class AutoManParameter : EnumParamPreDefMemberBase<AutoMan, AutoManParameter>, IAutoManParameter
	{
		public const string AutoDisplayText = "Auto";
		public const string ManualDisplayText = "Man";

		/// <summary>
		/// These delegates are static, so assigning one changes the display name for every instance
		/// at once.
		/// </summary>
		private static EnumDisplayNameDelegate m_autoDisplayNameGetMethod;
		private static EnumDisplayNameDelegate m_manualDisplayNameGetMethod;

		#region Static Methods

		public static EnumDisplayNameDelegate AutoDisplayNameGetMethod
		{
			get { return m_autoDisplayNameGetMethod; }
			set { m_autoDisplayNameGetMethod = value; }
		}

		private static string GetAutoName(Enum value)
		{
			// With no delegate assigned, the fixed constant is returned instead.
			if (m_autoDisplayNameGetMethod != null)
				return m_autoDisplayNameGetMethod(value);

			return AutoDisplayText;
		}

		public static EnumDisplayNameDelegate ManualDisplayNameGetMethod
		{
			get { return m_manualDisplayNameGetMethod; }
			set { m_manualDisplayNameGetMethod = value; }
		}

		private static string GetManualName(Enum value)
		{
			if (m_manualDisplayNameGetMethod != null)
				return m_manualDisplayNameGetMethod(value);

			return ManualDisplayText;
		}

		#endregion

		public AutoManParameter()
			: base(false, null)
		{
			Members.Add(new EnumMemberInfo(AutoMan.Auto, AutoDisplayText, GetAutoName, "AUTO", 0, true, true));
			Members.Add(new EnumMemberInfo(AutoMan.Man, ManualDisplayText, GetManualName, "MANual", 1, true, true));

			// Value is set after DefaultValue so a new parameter starts at Auto.
			DefaultValue = AutoMan.Auto;
			Value = DefaultValue;
		}

	}
}
