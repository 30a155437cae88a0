/*
 * Wraps an EnumDataElement so that its value, locked value and factory default appear as Enum
 * properties. It also exposes the inner element's disable-group member for any given enum value.
 * The constructor's default must be an Enum, since the factory casts it.
 */
using System;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Hooks;

namespace Keysight.SA.Data
{
    public class SAEnumDataElement : SADataElement
    {
        public SAEnumDataElement(object initialFactoryDefaultValue)
            :base(initialFactoryDefaultValue, new ParameterCache())
        {
        }

        protected override DataElement OnCreateInnerDataElement(object factoryDefaultValue, ParameterCache parameterCache)
        {
            // As with the Boolean element, only the first build, from the base constructor, is
            // supported; a later rebuild throws.
            if(!parameterCache.IsFirstCreation)
            {
                throw new NotImplementedException();
            }

            // The constructor's object argument reaches here as the factory default, so anything
            // that is not an Enum fails this cast during construction.
            return new EnumDataElement((Enum)factoryDefaultValue, true);
        }



        #region --- Properties: Visible ---

        protected override object FactoryDefaultValueAsObject
        {
            get { return FactoryDefaultValue; }
            set { FactoryDefaultValue = (Enum)value; }
        }

        public Enum FactoryDefaultValue       // This must have both a getter and setter to calm the custom data elements software.
        {
            get { return (Enum)HookSADataElement.GetFactoryDefaultValue(InnerDataElement); }
            set { HookSADataElement.SetFactoryDefaultValue(InnerDataElement, value); }
        }

        public AsynchronousDisableGroupMember GetDisableGroupMember(Enum e)
        {
            return InnerDataElement.GetDisableGroupMember(e);
        }

        public new EnumDataElement InnerDataElement { get { return (EnumDataElement)base.InnerDataElement; } }

        protected override object ValueAsObject
        {
            get { return Value; }
            set { Value = (Enum)value; }
        }

        public Enum Value
        {
            // The casts require the inner element to return boxed Enum values.
            get { return (Enum)HookGetUnlockedValue(InnerDataElement); }
            set { HookSetValue(InnerDataElement, value); }
        }

        protected override object ValueLockedAsObject
        {
            get { return ValueLocked; }
        }

        public Enum ValueLocked
        {
            get { return (Enum)HookGetValue(InnerDataElement); }
        }

        #endregion // --- Properties: Visible ---
    }
}
