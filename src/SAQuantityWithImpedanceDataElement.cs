using System;
using Accuracy = Keysight.Ccl.Api.UI.Accuracy;
using DbmDataElement = Keysight.Ccl.Api.UI.DbmDataElement;
using NumericConstraint = Keysight.Ccl.Api.UI.NumericConstraint;
using QuantityDataElement = Keysight.Ccl.Api.UI.QuantityDataElement;
namespace Keysight.SA.Data {

    /// <summary>
    /// Wrapper for the basic Quantity Data Element Functionality for Spectrum Analysis that 
    /// may require power units and impedance input. 
    /// </summary>
    public abstract class SAQuantityWithImpedanceDataElement : SAQuantityDataElement {
        private SAImpedanceDataElement _ImpedanceDataElement;

        /// <summary>
        /// Creates the core amplitude data element.
        /// </summary>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="unitType">Type of the unit.</param>
        /// <param name="accuracy">The accuracy.</param>
        /// <param name="nanAllowed">If set to <c>true</c> [nan allowed].</param>
        /// <param name="minConstraint">The minimum constraint.</param>
        /// <param name="maxConstraint">The maximum constraint.</param>
        /// <param name="impedanceDataElement">The impedance data element.</param>
        /// <param name="parameterCache">The parameter cache.</param>
        /// <returns>A DbmDataElement.</returns>
        protected abstract DbmDataElement OnCreateInnerAmplitudeDataElement(double defaultValue, Type unitType, Accuracy accuracy, bool nanAllowed, NumericConstraint minConstraint, NumericConstraint maxConstraint, SAImpedanceDataElement impedanceDataElement, ParameterCache parameterCache);

        private static ParameterCache AddParameters(ParameterCache parameterCache, SAImpedanceDataElement impedanceDataElement) {
            // Passed through the cache for the same reason: the inner element is built inside the
            // base constructor before the field below is set.
            parameterCache.Add("ImpedanceDataElement", impedanceDataElement);
            return parameterCache;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="unitType">Type of the unit.</param>
        /// <param name="impedanceDataElement">The impedance data element.</param>
        /// <param name="parameterCache">Parameter cache.</param>
        /// <remarks>
        /// Passes base class a range of values for the sake of argument validation.
        /// Actual constaints may differ based on the value of UnitType.
        /// </remarks>
        protected SAQuantityWithImpedanceDataElement(Type unitType, SAImpedanceDataElement impedanceDataElement, ParameterCache parameterCache) : base(unitType, AddParameters(parameterCache, impedanceDataElement)) {
            _ImpedanceDataElement = impedanceDataElement;
        }

        /// <summary>
        /// Creates the inner quantity data element.
        /// </summary>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="unitType">Type of the unit.</param>
        /// <param name="accuracy">The accuracy.</param>
        /// <param name="nanAllowed">If set to <c>true</c> [nan allowed].</param>
        /// <param name="minConstraint">The minimum constraint.</param>
        /// <param name="maxConstraint">The maximum constraint.</param>
        /// <param name="parameterCache">The parameter cache.</param>
        /// <returns>A QuantityDataElement.</returns>
        protected sealed override QuantityDataElement OnCreateInnerQuantityDataElement(double defaultValue, Type unitType, Accuracy accuracy, bool nanAllowed, NumericConstraint minConstraint, NumericConstraint maxConstraint, ParameterCache parameterCache) {
            SAImpedanceDataElement impedanceDataElement = (SAImpedanceDataElement)parameterCache.Extract(this, "ImpedanceDataElement");
            return OnCreateInnerAmplitudeDataElement(defaultValue, unitType, accuracy, nanAllowed, minConstraint, maxConstraint, impedanceDataElement, parameterCache);
        }

        /// <summary>
        /// Gets or sets the impedance data element.
        /// </summary>
        /// <value>The impedance data element.</value>
        public SAImpedanceDataElement ImpedanceDataElement {
            get {
                return _ImpedanceDataElement;
            }
            set {
                if (_ImpedanceDataElement != value) {
                    ParameterCache cache = new ParameterCache();
                    cache.Add("ImpedanceDataElement", value);
                    // The inner element is rebuilt because the impedance is fixed when the
                    // amplitude element is created; the field is updated only afterwards.
                    CreateInnerDataElement(true, cache);
                    _ImpedanceDataElement = value;
                }
            }
        }

        /// <summary>
        /// Gets the inner DbmDataElement.
        /// </summary>
        public new DbmDataElement InnerDataElement {
            get {
                return (DbmDataElement)base.InnerDataElement;
            }
        }
    }
}
