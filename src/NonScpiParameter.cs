/*
 * Offers an untyped parameter over an SANonScpiDataElement that works only through its
 * object-valued Value and DefaultValue. Creating a SCPI parameter and stepping up or down each
 * throw NotSupportedException.
 */
using System;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    /// <summary>
    /// Provides a parameter that does not map to a SCPI command.
    /// </summary>
    public class NonScpiParameter : Parameter<SASimpleUIAdapter>
    {
        public NonScpiParameter()
            : base(new SANonScpiDataElement())
        {
        }

        /// <summary>
        /// Any caller that asks this parameter for its SCPI parameter gets an exception instead of
        /// a node.
        /// </summary>
        protected override ScpiParameter OnCreateScpiParameter()
        {
            throw new NotSupportedException("MyCustomParameter is not supported by the SCPI factory.");
        }

        /// <summary>
        /// These members only hide the base ones; values pass to and from the base without any
        /// cast.
        /// </summary>
        public new object DefaultValue
        {
            get { return base.DefaultValue; }
            set { base.DefaultValue = value; }
        }

        public SANonScpiDataElement DataElement => (SANonScpiDataElement) base.DataElement;

        public override void StepDown()
        {
            throw new NotSupportedException("MyCustomParameter does not support stepping.");
        }

        public override void StepUp()
        {
            throw new NotSupportedException("MyCustomParameter does not support stepping.");
        }

        public new object Value
        {
            get { return base.Value; }
            set { base.Value = value; }
        }

        public new object ValueLocked => base.ValueLocked;

        protected override void AssertValueIsConsistent()
        {
            var val = Value;
            var _ = InternalCachedValue;
        }
    }
}
