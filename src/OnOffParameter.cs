using System;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    /// <summary>
    /// The specific enum type parameter that defines Values of OnOffValue.On and OnOffValue.Off. 
    /// To use any custom string base on this OnOffParameter, just use the following code during initialization:
    /// OnOffParameter.OnDisplayNameGetMethod = CustomDisplayModeNameGetter;
    /// OnOffParameter.OffDisplayNameGetMethod = CustomDisplayModeNameGetter;
    /// and write below code:
    /// private string CustomDisplayModeNameGetter(Enum value)
    /// {
    ///    string str = ‘display name’;
    ///    return str;
    /// }
    /// Note that it’s your responsibility to make sure the name doesn’t have overlap of scpi command.
    /// </summary>
    public class OnOffParameter : EnumParamPreDefMemberBase<OnOffValue, OnOffParameter>, IOnOffParameter
    {
        /// <summary>
        /// The display text for Value of OnOffValue.On. 
        /// </summary>
        public const string OnDisplayText = "On";

        /// <summary>
        /// The display text for Value of OnOffValue.Off. 
        /// </summary>
        public const string OffDisplayText = "Off";

        private static EnumDisplayNameDelegate m_onDisplayNameGetMethod = null;
        private static EnumDisplayNameDelegate m_offDisplayNameGetMethod = null;

        /// <summary>
        /// The Get Method of OnDisplayNameValue, the method input a OnOffValue.On and return a display string
        /// </summary>
        public static EnumDisplayNameDelegate OnDisplayNameGetMethod
        {
            get
            {
                return m_onDisplayNameGetMethod;
            }
            set
            {
                m_onDisplayNameGetMethod = value;
            }
        }

        /// <summary>
        /// The Get Method of OffDisplayNameValue, the method input a OnOffValue.Off and return a display string
        /// </summary>
        public static EnumDisplayNameDelegate OffDisplayNameGetMethod
        {
            get
            {
                return m_offDisplayNameGetMethod;
            }
            set
            {
                m_offDisplayNameGetMethod = value;
            }
        }

        /// <summary>
        /// Custom name getters, when set, replace the fixed "On" and "Off" text. They are static,
        /// so they apply to every OnOffParameter.
        /// </summary>
        private static string GetName(Enum value)
        {
            switch ((OnOffValue)value)
            {
                case OnOffValue.On:
                    if (m_onDisplayNameGetMethod == null)
                        return OnDisplayText;
                    return m_onDisplayNameGetMethod(value);
                case OnOffValue.Off:
                    if (m_offDisplayNameGetMethod == null)
                        return OffDisplayText;
                    return m_offDisplayNameGetMethod(value);
                default:
                    return value.ToString();
            }
        }

        /// <summary>
        /// The constructor of OnOffParameter
        /// </summary>
        public OnOffParameter()
            : base(true, GetName)
        {
            // Off is both the default and the starting value.
            DefaultValue = Value = OnOffValue.Off;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override ScpiParameter OnCreateScpiParameter()
        {
            // The command accepts the boolean forms and maps them onto On and Off.
            return new EnumBoolScpiParameter(DataElement.InnerDataElement, OnOffValue.On, OnOffValue.Off);
        }
    }
}
