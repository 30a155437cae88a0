/*
 * Wraps a ValueContainer in a hook-backed data element. Each property casts the stored object back
 * to ValueContainer and reads or writes it through the HookSADataElement static helpers, with
 * Value using the unlocked read.
 */
using Keysight.Ccl.Api.UI;
using Keysight.SA.Hooks;

namespace Keysight.SA.Data
{
    public class NonScpiDataElement : HookDataElement
    {
        public NonScpiDataElement(ValueContainer defaultValue)
            : base(defaultValue)
        {
        }

        public ValueContainer CurrentDefaultValue
        {
            get
            {
                return (ValueContainer)this.HookCurrentDefaultValue;
            }
        }

        public ValueContainer FactoryDefaultValue
        {
            get
            {
                // Factory default reads and writes go through the hook helpers, not through a
                // field on this class.
                return (ValueContainer)HookSADataElement.GetFactoryDefaultValue(this);
            }
            set
            {
                HookSADataElement.SetFactoryDefaultValue(this, value);
            }
        }

        public ValueContainer Value
        {
            get
            {
                return (ValueContainer)HookSADataElement.HookGetUnlockedValue(this);
            }
            set
            {
                HookSADataElement.StaticHookSetValue(this, value);
            }
        }
    }
}
