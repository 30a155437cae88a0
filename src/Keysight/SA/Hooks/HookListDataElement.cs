using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Hooks
{
    /// <summary>
    /// A framework list element whose constrained values pass through SAHookPostConstrain, which
    /// may refuse them by throwing.
    /// </summary>
    public class HookListDataElement : ListDataElement
    {
        public HookListDataElement(ListValue defaultValue)
            : base(defaultValue)
        {
        }

        protected override void PostConstrain(object value, SessionId sessionId)
        {
            SAHookPostConstrain(value, sessionId);
        }

        public virtual void SAHookPostConstrain(object valueToConstrain, SessionId sessionId)
        {
        }
    }
}
