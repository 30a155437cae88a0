using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Hooks
{
    /// <summary>
    /// Base for the SA's own framework elements, and the one lock that value-change bookkeeping
    /// shares with the framework's elements.
    /// </summary>
    public class HookDataElement : DataElement
    {
        public HookDataElement(object defaultValue)
            : base(defaultValue)
        {
        }

        public static object SyncRoot
        {
            get { return DataLock; }
        }

        protected object HookCurrentDefaultValue
        {
            get { return FactoryDefaultValue; }
        }
    }
}
