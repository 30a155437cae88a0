using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Hooks
{
    /// <summary>
    /// The numeric suffix element of a SCPI node, zero- or one-based.
    /// </summary>
    public class HookNumericSuffixDataElement : NumericSuffixDataElement
    {
        public HookNumericSuffixDataElement(int maxConstraint, bool isZeroBased)
            : base(maxConstraint, isZeroBased)
        {
        }

        /// <summary>
        /// The suffix number of the header being run.
        /// </summary>
        public object HookGetUnlockedValue()
        {
            return UnlockedValue;
        }
    }
}
