using DataElement = Keysight.Ccl.Api.UI.DataElement;
using SessionId = Keysight.Ccl.Api.SessionId;
namespace Keysight.SA.Data {
    /// <summary>
    /// Data element that wraps an object value that doesn't appear in the Scpi tree.
    /// </summary>
    public class SANonScpiDataElement : SADataElement {

        /// <summary>
        /// Constructor.
        /// </summary>
        public SANonScpiDataElement() : base(new ValueContainer(null), new ParameterCache()) {
        }

        /// <summary>
        /// Constrains the specified value
        /// </summary>
        /// <param name="valueToConstrain">The value you want constrained.</param>
        /// <returns>An object with all of the constraints applied.</returns>
        public override object Constrain(object valueToConstrain, SessionId sessionId) {
            // Values outside the SCPI tree have no limits, so the value is passed back unchanged.
            return valueToConstrain;
        }

        /// <summary>
        /// Constrains the specified array.
        /// </summary>
        /// <param name="valueToConstrain">The array you want constrained.</param>
        /// <returns>An array with all of the constraints applied.</returns>
        public override object Constrain(object valueToConstrain) {
            return valueToConstrain;
        }

        /// <summary>
        /// Creates the wrapped DataElement, and is be overriden in inheriting classes.
        /// </summary>
        protected override DataElement OnCreateInnerDataElement(object factoryDefaultValue, ParameterCache parameterCache) {
            return new NonScpiDataElement((ValueContainer)factoryDefaultValue);
        }

        /// <summary>
        /// Gets/sets the factory default value in its native type as an object.
        /// </summary>
        protected override object FactoryDefaultValueAsObject {
            get {
                // Values are boxed in a ValueContainer, so null can be stored as a value and the
                // caller sees the unwrapped object.
                return InnerDataElement.FactoryDefaultValue.InnerValue;
            }
            set {
                InnerDataElement.FactoryDefaultValue = new ValueContainer(value);
            }
        }

        /// <summary>
        /// Gets the NonScpiDataElement
        /// </summary>
        public new NonScpiDataElement InnerDataElement {
            get {
                return (NonScpiDataElement)base.InnerDataElement;
            }
        }

        /// <summary>
        /// Gets/sets the value in its native type as an object.
        /// </summary>
        protected override object ValueAsObject {
            get {
                return InnerDataElement.Value.InnerValue;
            }
            set {
                HookSetValue(InnerDataElement, new ValueContainer(value));
            }
        }

        /// <summary>
        /// Gets the value in its native type as an object, ignoring any remote lock conditions.
        /// </summary>
        protected override object ValueLockedAsObject {
            get {
                // Reads InnerDataElement.Value directly, so this matches ValueAsObject rather than
                // going through the lock hooks.
                return InnerDataElement.Value.InnerValue;
            }
        }
    }
}
