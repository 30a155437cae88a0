using Keysight.Ccl.Api;
using Keysight.SA.Data;

namespace Keysight.SA.Hooks
{
    /// <summary>
    /// Creates and sets up the disable group behind an enum member.
    /// </summary>
    public class HookEnumMemberInfo
    {
        /// <summary>
        /// An enabled group; with Resources.AsIs the message is the text itself.
        /// </summary>
        protected DisableGroup CreateDisableGroup(Resources resource, string message)
        {
            return new DisableGroup(message);
        }

        protected void SetCustomStatusMessage(DisableGroup disableGroup, Resources resource, string message)
        {
            disableGroup.SetCustomStatusMessage(message);
        }

        protected void SetCustomStatusNumber(DisableGroup disableGroup, ScpiStatusNumber number)
        {
            disableGroup.DisabledErrorNumber = number;
        }
    }
}
