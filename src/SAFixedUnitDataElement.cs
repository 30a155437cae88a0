/*
 * Data element whose inner element is a FixedUnitDataElement for a unit type given at
 * construction. It seals the quantity factory hook and forwards it to
 * OnCreateInnerFixedUnitDataElement, so subclasses choose the concrete fixed-unit element. It also
 * narrows InnerDataElement to that type.
 */
using System;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{
    public class SAFixedUnitDataElement : SAQuantityDataElement
    {
        public SAFixedUnitDataElement(Type initialUnitType)
            :this(initialUnitType, new ParameterCache())
        {
        }

        protected SAFixedUnitDataElement(Type initialUnitType, ParameterCache parameterCache)
            :base(initialUnitType, parameterCache)
        {
        }

        /// <summary>
        /// Sealed so that subclasses override only the fixed-unit hook below, which keeps the
        /// InnerDataElement cast valid.
        /// </summary>
        protected sealed override QuantityDataElement OnCreateInnerQuantityDataElement(double defaultValue, Type unitType, Accuracy accuracy, bool nanAllowed, NumericConstraint minConstraint, NumericConstraint maxConstraint, ParameterCache parameterCache)
        {
            return OnCreateInnerFixedUnitDataElement(defaultValue, unitType, accuracy, nanAllowed, minConstraint, maxConstraint, parameterCache);
        }

        protected virtual FixedUnitDataElement OnCreateInnerFixedUnitDataElement(double defaultValue, Type unitType, Accuracy accuracy, bool nanAllowed, NumericConstraint minConstraint, NumericConstraint maxConstraint, ParameterCache parameterCache)
        {
            // The default passes the unit type on; the frequency and impedance subclasses ignore
            // it and use their own element types.
            return new FixedUnitDataElement(defaultValue, unitType, accuracy, nanAllowed, minConstraint, maxConstraint);
        }

        #region --- Properties: Visible ---
        //---------------------------------------------------------------------------

        public new FixedUnitDataElement InnerDataElement { get { return (FixedUnitDataElement)base.InnerDataElement; } }

        #endregion // --- Properties: Visible ---
    }
}
