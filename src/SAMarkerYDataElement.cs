using Accuracy = Keysight.Ccl.Api.UI.Accuracy;
using DbmDataElement = Keysight.Ccl.Api.UI.DbmDataElement;
using NumericConstraint = Keysight.Ccl.Api.UI.NumericConstraint;
using System;
namespace Keysight.SA.Data {
    /// <summary>
    /// Wrapper for the Y value of a spectrum analysis marker.
    /// </summary>
    /// <remarks>
    /// The core data element also stores the unit, so no additional data element is needed to control that.
    /// The minimum and maximum values are determined by the unit.
    /// </remarks>
    public class SAMarkerYDataElement : SAQuantityWithImpedanceDataElement {

        /// <summary>
        /// Constructor.
        /// </summary>
        public SAMarkerYDataElement() : base(typeof(MarkerYUnit), null, new ParameterCache()) {
        }

        /// <summary>
        /// Creates the core amplitude data element.
        /// </summary>
        protected override DbmDataElement OnCreateInnerAmplitudeDataElement(double defaultValue, Type unitType, Accuracy accuracy, bool nanAllowed, NumericConstraint minConstraint, NumericConstraint maxConstraint, SAImpedanceDataElement impedanceDataElement, ParameterCache parameterCache) {
            // A null impedance element is passed on as null instead of being dereferenced.
            return new MarkerYDataElement(defaultValue, accuracy, nanAllowed, minConstraint, maxConstraint, (impedanceDataElement == null) ? null : impedanceDataElement.InnerDataElement, null);
        }

        /// <summary>
        /// Gets the core data element (covariant return).
        /// </summary>
        public new MarkerYDataElement InnerDataElement {
            get {
                return (MarkerYDataElement)base.InnerDataElement;
            }
        }
    }
}
