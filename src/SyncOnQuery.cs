using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    /// <summary>
    /// This is used as DynamicGetSyncBehavior on IDataObject.
    /// </summary>
    public enum SyncOnQuery { Always, NotPreviousQuery };
}
