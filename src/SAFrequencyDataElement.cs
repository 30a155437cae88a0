/*
 * Fixed-unit data element for frequencies: it registers FrequencyUnit as the unit type and builds
 * a FrequencyDataElement as its inner element.
 */
using System;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Hooks;

namespace Keysight.SA.Data
{
    public class SAFrequencyDataElement : SAFixedUnitDataElement
    {
        public SAFrequencyDataElement()
            :base(typeof(FrequencyUnit), new ParameterCache())
        {
        }

        protected override FixedUnitDataElement OnCreateInnerFixedUnitDataElement(double defaultValue, Type unitType, Accuracy accuracy, bool nanAllowed, NumericConstraint minConstraint, NumericConstraint maxConstraint, ParameterCache parameterCache)
        {
            // The unitType and parameterCache arguments are not used; the frequency element is
            // built from the default, accuracy, NaN policy and bounds alone.
            return new FrequencyDataElement(defaultValue, accuracy, nanAllowed, minConstraint,maxConstraint);
        }



        #region --- Properties: Visible ---
        //---------------------------------------------------------------------------

        public new FrequencyDataElement InnerDataElement { get { return (FrequencyDataElement)base.InnerDataElement; } }

        #endregion // --- Properties: Visible ---
    }
}
