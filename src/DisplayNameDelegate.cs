using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;     // ValidValueList
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    /// <summary>
    /// This takes no arguments, so the returned name cannot depend on the value or image.
    /// </summary>
    public delegate string DisplayNameDelegate();      // the const version (forcing the name to not be able to change based on imageList)
}
