using System;



using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    public delegate string EnumDisplayNameDelegate(Enum value);

    /// <summary>
    /// These are the two states of an auto/manual coupling setting.
    /// </summary>
    public enum AutoMan { Auto, Man };

}
