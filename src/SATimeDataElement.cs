using System;
using Accuracy = Keysight.Ccl.Api.UI.Accuracy;
using DataElement = Keysight.Ccl.Api.UI.DataElement;
using DoubleDataElement = Keysight.Ccl.Api.UI.DoubleDataElement;
using Enum = System.Enum;
using EventArgs = System.EventArgs;
using HookSADataElement = Keysight.SA.Hooks.HookSADataElement;
using NumericConstraint = Keysight.Ccl.Api.UI.NumericConstraint;
using QuantityDataElement = Keysight.Ccl.Api.UI.QuantityDataElement;
using TimeDataElement = Keysight.Ccl.Api.UI.TimeDataElement;
using TimeUnit = Keysight.Ccl.Api.UI.TimeUnit;
namespace Keysight.SA.Data {

    /// <summary>
    /// Wrapper for the basic Time Unit Data Element Functionality for Spectrum Analysis. 
    /// </summary>
    public class SATimeDataElement : SAQuantityDataElement {

        /// <summary>
        /// Constructor.
        /// </summary>
        public SATimeDataElement() : base(typeof(TimeUnit), new ParameterCache()) {
        }
        
        /// <summary>
        /// Creates the core quantity data element.
        /// </summary>
        protected override QuantityDataElement OnCreateInnerQuantityDataElement(double factoryDefaultValue, Type unitType, Accuracy accuracy, bool nanAllowed, NumericConstraint minConstraint, NumericConstraint maxConstraint, ParameterCache parameterCache) {
            // unitType is ignored; the inner element is always a TimeDataElement.
            return new TimeDataElement(factoryDefaultValue, accuracy, nanAllowed, minConstraint, maxConstraint);
        }

        /// <summary>
        /// Gets the inner quantity data element.
        /// </summary>
        public new TimeDataElement InnerDataElement {
            get {
                return (TimeDataElement)base.InnerDataElement;
            }
        }
    }
}
