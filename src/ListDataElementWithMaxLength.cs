/*
 * Adds an optional upper bound on list length to a hook-backed list element. After normal
 * constraining, SAHookPostConstrain rejects a list longer than MaxLength with a TooMuchData
 * instrument error that carries MaxLengthErrorMessage.
 */
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{
    using Keysight.SA.Hooks;

    public class ListDataElementWithMaxLength : HookListDataElement
    {
        private int _MaxLength;
        private string _MaxLengthErrorMessage = string.Empty;

        public ListDataElementWithMaxLength(ListValue defaultValue)
            : base(defaultValue)
        {
        }

        public override void SAHookPostConstrain(object valueToConstrain, SessionId sessionId)
        {
            ListValue lv = valueToConstrain as ListValue;
            // A MaxLength of 0, the default, means no limit. With MaxLength 3, a four-item list
            // throws and a three-item list passes.
            if ((MaxLength > 0) && (lv.Length > MaxLength))
            {
                throw new InstrumentException(ScpiStatusNumber.TooMuchData, Resources.AsIs, MaxLengthErrorMessage);
            }
        }

        public int MaxLength
        {
            get
            {
                return _MaxLength;
            }
            set
            {
                // Negative limits are refused, so zero stays the only unlimited setting.
                if (value < 0)
                {
                    throw new System.ArgumentOutOfRangeException("MaxLength", value, "MaxLength cannot be a negative number.");
                }
                _MaxLength = value;
            }
        }


        public string MaxLengthErrorMessage
        {
            get
            {
                return _MaxLengthErrorMessage;
            }
            set
            {
                _MaxLengthErrorMessage = value;
            }
        }
    }
}
