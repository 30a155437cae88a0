using System;
using System.Linq;

using Keysight.SA.Hooks;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    /// <summary>
    /// The specific enum type parameter that defines Values of SingleCont.Single and SingleCont.Continuous. 
    /// To use any custom string base on this OnOffParameter, just use the following code during initialization:
    /// SingleContParameter.SingleDisplayNameGetMethod = CustomDisplayModeNameGetter;
    /// SingleContParameter.ContinuousDisplayNameGetMethod = CustomDisplayModeNameGetter;
    /// and write below code:
    /// private string CustomDisplayModeNameGetter(Enum value)
    /// {
    ///    string str = ‘display name’;
    ///    return str;
    /// }
    /// Note that it’s your responsibility to make sure the name doesn’t have overlap of scpi command.
    /// </summary>
    public sealed class SingleContParameter : EnumParamPreDefMemberBase<SingleCont, SingleContParameter>, ISingleContParameter
    {
        /// <summary>
        /// The display text for Value of SingleCont.Single. 
        /// </summary>
        public const string SingleDisplayText = "Single";

        /// <summary>
        /// The display text for Value of SingleCont.Continuous. 
        /// </summary>
        public const string ContinuousDisplayText = "Cont";

        private static EnumDisplayNameDelegate m_singleDisplayNameGetMethod = null;
        private static EnumDisplayNameDelegate m_continuousDisplayNameGetMethod = null;

        /// <summary>
        /// The Get Method of SingleDisplayNameValue, the method input a SingleCont.Single and return a display string.
        /// If the get method is set to null, it will display the default string of "Single".
        /// </summary>
        public static EnumDisplayNameDelegate SingleDisplayNameGetMethod
        {
            get
            {
                return m_singleDisplayNameGetMethod;
            }
            set
            {
                m_singleDisplayNameGetMethod = value;
            }
        }

        /// <summary>
        /// Falls back to "Single" when no custom getter is set; the getter is static and shared by
        /// all instances.
        /// </summary>
        private static string GetSingleName(Enum value)
        {
            if(m_singleDisplayNameGetMethod != null)
            {
                return m_singleDisplayNameGetMethod(value);
            }
            return SingleDisplayText;
        }

        /// <summary>
        /// The Get Method of ContinuousDisplayNameValue, the method input a SingleCont.Continuous and return a display string.
        /// If the get method is set to null, it will display the default string of "Cont".
        /// </summary>
        public static EnumDisplayNameDelegate ContinuousDisplayNameGetMethod
        {
            get
            {
                return m_continuousDisplayNameGetMethod;
            }
            set
            {
                m_continuousDisplayNameGetMethod = value;
            }
        }

        private static string GetContinuousName(Enum value)
        {
            if (m_continuousDisplayNameGetMethod != null)
            {
                return m_continuousDisplayNameGetMethod(value);
            }
            return ContinuousDisplayText;
        }

        /// <summary>
        /// The constructor of SingleContParameter
        /// </summary>
        public SingleContParameter():base(false, null)
        {
            // Members are registered with their command spellings, CONTinuous and SINGle; the
            // numeric values are 1 for Continuous and 0 for Single.
            Members.Add(new EnumMemberInfo(SingleCont.Continuous, ContinuousDisplayText, GetContinuousName, "CONTinuous", 1, true, true));
            Members.Add(new EnumMemberInfo(SingleCont.Single, SingleDisplayText, GetSingleName, "SINGle", 0, true, true));

            DefaultValue = SingleCont.Single;
            Value = DefaultValue;
        }

    }
}
