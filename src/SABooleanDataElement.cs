/*
 * Wraps a BooleanDataElement in the SADataElement base, so that its value, locked value and
 * factory default appear as typed bool properties. The base constructor builds the inner element
 * once, with a factory default of false. The object-typed overrides only box or unbox bool around
 * the typed properties.
 */
using System;

using Keysight.Ccl.Api.UI;
using Keysight.SA.Hooks;

namespace Keysight.SA.Data
{
    public class SABooleanDataElement : SADataElement
    {
        public SABooleanDataElement()
            : base(false, new ParameterCache())
        {
        }

        protected override DataElement OnCreateInnerDataElement(object factoryDefaultValue, ParameterCache parameterCache)
        {
            // Only the first build, which comes from the base constructor, is supported. Any later
            // rebuild through CreateInnerDataElement throws here, before the inner element is
            // replaced.
            if (!parameterCache.IsFirstCreation)
            {
                throw new NotImplementedException();
            }

            return new BooleanDataElement((bool)factoryDefaultValue);
        }



        #region --- Properties: Visible ---

        protected override object FactoryDefaultValueAsObject
        {
            get { return FactoryDefaultValue; }
            set { FactoryDefaultValue = (bool)value; }
        }

        public bool FactoryDefaultValue
        {
            get { return Convert.ToBoolean(HookSADataElement.GetFactoryDefaultValue(InnerDataElement)); }
            set { HookSADataElement.SetFactoryDefaultValue(InnerDataElement, value); }
        }

        public new BooleanDataElement InnerDataElement
        {
            get { return (BooleanDataElement)base.InnerDataElement; }
        }

        protected override object ValueAsObject
        {
            get { return Value; }
            set { Value = (bool)value; }
        }

        public bool Value
        {
            // Value and ValueLocked read the same inner element through different hook getters:
            // the unlocked one and the plain one.
            get { return Convert.ToBoolean(HookGetUnlockedValue(InnerDataElement)); }
            set { HookSetValue(InnerDataElement, value); }
        }

        protected override object ValueLockedAsObject
        {
            get { return ValueLocked; }
        }

        public bool ValueLocked
        {
            get { return Convert.ToBoolean(HookGetValue(InnerDataElement)); }
        }

        #endregion // --- Properties: Visible ---

        #region --- Other Methods ---

        public override object Constrain(object valueToConstrain, Ccl.Api.SessionId sessionId)
        {
            // Both branches pass the value unchanged to the base overload, so a bool and any other
            // object are constrained the same way by the inner element.
            if (valueToConstrain is bool)
            {
                bool value = (bool)valueToConstrain;
                return base.Constrain(value, sessionId);
            }

            return base.Constrain(valueToConstrain, sessionId);
        }

        #endregion
    }
}
