using System;
using Accuracy = Keysight.Ccl.Api.UI.Accuracy;
using DataElement = Keysight.Ccl.Api.UI.DataElement;
using DoubleDataElement = Keysight.Ccl.Api.UI.DoubleDataElement;
using Enum = System.Enum;
using EventArgs = System.EventArgs;
using HookSADataElement = Keysight.SA.Hooks.HookSADataElement;
using NumericConstraint = Keysight.Ccl.Api.UI.NumericConstraint;
using QuantityDataElement = Keysight.Ccl.Api.UI.QuantityDataElement;
namespace Keysight.SA.Data {
    /// <summary>
    /// Wrapper for the basic Unit Data Element Functionality for Spectrum Analysis. 
    /// </summary>
    public abstract class SAQuantityDataElement : SADoubleDataElement {
        private Type _UnitType;

        /// <summary>
        /// Creates the core quantity data element.
        /// </summary>
        protected abstract QuantityDataElement OnCreateInnerQuantityDataElement(double defaultValue, Type unitType, Accuracy accuracy, bool nanAllowed, NumericConstraint minConstraint, NumericConstraint maxConstraint, ParameterCache parameterCache);

        private static ParameterCache AddParameters(ParameterCache parameterCache, Type unitType) {
            // The unit type is passed through the cache because the base constructor builds the
            // inner element before _UnitType is assigned.
            parameterCache.Add("UnitType", unitType);
            return parameterCache;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="unitType">Type of the unit.</param>
        /// <param name="parameterCache">Parameter cache.</param>
        /// <remarks>
        /// Passes base class a range of values for the sake of argument validation.
        /// Actual constaints may differ based on the value of UnitType.
        /// </remarks>
        protected SAQuantityDataElement(Type unitType, ParameterCache parameterCache) : base(AddParameters(parameterCache, unitType)) {
            _UnitType = unitType;
        }

        /// <summary>
        /// Creates the inner double data element.
        /// </summary>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="accuracy">The accuracy.</param>
        /// <param name="nanAllowed">If set to <c>true</c> [nan allowed].</param>
        /// <param name="minConstraint">The minimum constraint.</param>
        /// <param name="maxConstraint">The maximum constraint.</param>
        /// <param name="parameterCache">The parameter cache.</param>
        /// <returns>A DoubleDataElement.</returns>
        protected sealed override DoubleDataElement OnCreateInnerDoubleDataElement(double defaultValue, Accuracy accuracy, bool nanAllowed, NumericConstraint minConstraint, NumericConstraint maxConstraint, ParameterCache parameterCache) {
            // Extract takes the value the constructor added; recreations must put "UnitType" in
            // their cache as well.
            Type unitType = (Type)parameterCache.Extract(this, "UnitType");
            return OnCreateInnerQuantityDataElement(defaultValue, unitType, accuracy, nanAllowed, minConstraint, maxConstraint, parameterCache);
        }

        /// <summary>
        /// Gets the inner quantity data element.
        /// </summary>
        public new QuantityDataElement InnerDataElement {
            get {
                return (QuantityDataElement)base.InnerDataElement;
            }
        }

        /// <summary>
        /// Gets or sets the unit type.
        /// </summary>
        /// <value>The type of the unit.</value>
        public Type UnitType {
            get {
                return _UnitType;
            }
            set {
                if (UnitType != value) {
                    // The numeric value is saved before the unit switch and written back
                    // afterwards, so the number is kept in the first unit of the new type.
                    double currentValue = (double)HookSADataElement.HookGetUnlockedValue(InnerDataElement);
                    // The first declared enum member becomes the internal unit; an empty enum
                    // throws here.
                    HookSetInternalUnit(InnerDataElement, (Enum)Enum.GetValues(value).GetValue(0));
                    HookSetValue(InnerDataElement, currentValue);
                    // _UnitType is assigned before UnitTypeChanged fires, so handlers read the new
                    // UnitType.
                    _UnitType = value;
                    OnUnitTypeChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Event that fires when UnitTypeChanged.
        /// </summary>
        public event EventHandler UnitTypeChanged;

        /// <summary>
        /// Raises the <see cref="E:UnitTypeChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnUnitTypeChanged(EventArgs e) {
            if (UnitTypeChanged != null) {
                UnitTypeChanged(this, e);
            }
        }
    }
}
