/*
 * Fixed-unit data element for impedance: it registers ImpedanceUnit as the unit type and builds an
 * ImpedanceDataElement as its inner element.
 */
using System;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Hooks;

namespace Keysight.SA.Data
{
    public class SAImpedanceDataElement : SAFixedUnitDataElement
    {
        public SAImpedanceDataElement()
            :base(typeof(ImpedanceUnit), new ParameterCache())
        {
        }

        protected override FixedUnitDataElement OnCreateInnerFixedUnitDataElement(double factoryDefaultValue, Type unitType, Accuracy accuracy, bool nanAllowed, NumericConstraint minConstraint, NumericConstraint maxConstraint, ParameterCache parameterCache)
        {
            // The unitType and parameterCache arguments are not used; the impedance element is
            // built from the default, accuracy, NaN policy and bounds alone.
            return new ImpedanceDataElement(factoryDefaultValue, accuracy, nanAllowed, minConstraint, maxConstraint);
        }



        #region --- Properties: Visible ---
        //---------------------------------------------------------------------------

        public new ImpedanceDataElement InnerDataElement { get { return (ImpedanceDataElement)base.InnerDataElement; } }

        #endregion // --- Properties: Visible ---
    }
}
