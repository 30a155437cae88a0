/*
 * Declares a parameter whose value is an enum member. It holds a table of member info, can look up
 * one member's info, and can create a similar parameter that may copy values, generate members or
 * use a display-name delegate.
 */
using System;

using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    public interface IEnumParameter : IParameter, IWrapAround
    {
        new SAEnumDataElement DataElement { get; }

        EnumMemberInfoHashtable Members { get; set; }

        EnumMemberInfo GetEnumMemberInfo(Enum enumValue);

        IEnumParameter CreateSimilarEnumParameter(bool cloneValues = true, bool autoGenerateMembers = false, EnumDisplayNameDelegate displayNameGetMethod = null);
    }
}
