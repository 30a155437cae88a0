/*
 * Defines a two-member enum parameter, Exponential or Repeat, with Exponential as the default.
 * Both members are registered in the constructor with fixed display texts and display-name
 * callbacks that static, settable delegates can override.
 */
using System;
using System.ComponentModel;
using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{
	/// <summary>
	/// Implementation of the eunmeration paramter type for having sweep type exponential or repeat.
	/// </summary>
	public class ExpRepeatParameter : EnumParamPreDefMemberBase<ExpRepeatParameter.ExpRepeat, ExpRepeatParameter>, IExpRepeatParameter
	{
		public const string ExponentialDisplayText = "Exponential";
		public const string RepeatDisplayText = "Repeat";

		public enum ExpRepeat
		{
			Exponential,
			Repeat
		}

        /// <summary>
        /// The delegate is static, so setting it changes the Exponential display name for every
        /// ExpRepeatParameter instance.
        /// </summary>
        private static EnumDisplayNameDelegate m_exponentialDisplayNameGetMethod;
        public static EnumDisplayNameDelegate ExponentialDisplayNameGetMethod
        {
            get { return m_exponentialDisplayNameGetMethod; }
            set { m_exponentialDisplayNameGetMethod = value; }
        }
        /// <summary>
        /// Serves as the member's display-name callback: the static delegate wins when set,
        /// otherwise the constant text is returned.
        /// </summary>
        private static string GetExponentialName(Enum value)
        {
            if (m_exponentialDisplayNameGetMethod != null)
                return m_exponentialDisplayNameGetMethod(value);
            return ExponentialDisplayText;
        }
        
        private static EnumDisplayNameDelegate m_repeatDisplayNameGetMethod;
        public static EnumDisplayNameDelegate RepeatDisplayNameGetMethod
        {
            get { return m_repeatDisplayNameGetMethod; }
            set { m_repeatDisplayNameGetMethod = value; }
        }
        private static string GetRepeatName(Enum value)
        {
            if (m_repeatDisplayNameGetMethod != null)
                return m_repeatDisplayNameGetMethod(value);
            return RepeatDisplayText;
        }

        /// <summary>
        /// Passes Exponential as the default to the base, then adds both members. Because member
        /// cloning is disabled, similar copies get these members by running this constructor again.
        /// </summary>
        public ExpRepeatParameter() : base(ExpRepeat.Exponential)
		{
            Members.Add(new EnumMemberInfo(ExpRepeat.Exponential, ExponentialDisplayText, GetExponentialName, "EXPonential", 0, true, true));
            Members.Add(new EnumMemberInfo(ExpRepeat.Repeat, RepeatDisplayText, GetRepeatName, "REPeat", 1, true, true));
        }

		protected override void OnPreset()
		{
			base.OnPreset();
		}
	}
}
