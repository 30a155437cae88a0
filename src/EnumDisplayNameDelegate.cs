/*
 * Defines a delegate that returns the display name for a given enum value.
 */
using System;



using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    public delegate string EnumDisplayNameDelegate(Enum value);
}
