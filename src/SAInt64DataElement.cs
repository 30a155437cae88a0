using Keysight.Ccl.Api.UI;
using System;
namespace Keysight.SA.Data {
    /// <summary>
    /// A 64-bit signed integer data element.
    /// Externally an Int64, internally a double for performance and to take advantage of existing code.
    /// </summary>
    public class SAInt64DataElement : SADoubleDataElement {

        /// <summary>
        /// Constructor.
        /// </summary>
        public SAInt64DataElement() : base(new FixedAccuracy(0), Int64.MinValue, Int64.MaxValue, new ParameterCache()) {
        }

        /// <summary>
        /// Creates the wrapped DataElement, and is be overriden by inheriting classes.
        /// </summary>
        protected override DoubleDataElement OnCreateInnerDoubleDataElement(double factoryDefaultValue, Accuracy accuracy, bool nanAllowed, NumericConstraint minConstraint, NumericConstraint maxConstraint, ParameterCache parameterCache) {
            // Int64 values are stored as doubles, so NaN has no integer form and is rejected here
            // rather than failing later in Convert.ToInt64.
            if (nanAllowed) {
                throw new ArgumentException("NanAllowed cannot be set to true for an SAInt64DataElement", "nanAllowed");
            }
            // Positive fixed digits would allow fractional values that cannot round-trip through
            // Int64.
            if (accuracy.FixedDigits > 0) {
                throw new ArgumentException("accuracy.FixedDigits must be <= 0 for an SAInt64DataElement", "accuracy");
            }
            // Range checks run on the double, so values beyond 2^53 lose precision; for example
            // 2^53 + 1 reads back as 2^53.
            return new DoubleDataElement(factoryDefaultValue, accuracy, minConstraint, maxConstraint);
        }

        /// <summary>
        /// Gets/sets the factory default value as an object.
        /// </summary>
        protected override object FactoryDefaultValueAsObject {
            get {
                return FactoryDefaultValue;
            }
            set {
                FactoryDefaultValue = Convert.ToInt64(value);
            }
        }

        /// <summary>
        /// Gets/sets the factory default value.
        /// </summary>
        public Int64 FactoryDefaultValue {
            get {
                // Cast through double first, because the hook returns a boxed double and unboxing
                // it straight to Int64 would throw.
                return (Int64)(double)Keysight.SA.Hooks.HookSADataElement.GetFactoryDefaultValue(InnerDataElement);
            }
            set {
                Keysight.SA.Hooks.HookSADataElement.SetFactoryDefaultValue(InnerDataElement, (double)value);
            }
        }

        /// <summary>
        /// Gets the value as an object.
        /// </summary>
        protected override object ValueAsObject {
            get {
                return Value;
            }
            set {
                Value = Convert.ToInt64(value);
            }
        }

        /// <summary>
        /// Gets/sets the value.
        /// </summary>
        /// <remarks>
        /// Internal representation of data element is a double, but external representation is an Int64.
        /// </remarks>
        public Int64 Value {
            get {
                // Convert.ToInt64 rounds a fractional double to the nearest integer instead of
                // truncating it.
                return Convert.ToInt64(Keysight.SA.Hooks.HookSADataElement.HookGetUnlockedValue(InnerDataElement));
            }
            set {
                HookSetValue(InnerDataElement, (double)value);
            }
        }

        /// <summary>
        /// Gets the value locked as an object.
        /// </summary>
        protected override object ValueLockedAsObject {
            get {
                return ValueLocked;
            }
        }

        /// <summary>
        /// Gets the locked value.
        /// </summary>
        public Int64 ValueLocked {
            get {
                // Reads through the remote lock, unlike Value, which uses the unlocked read.
                return Convert.ToInt64(Keysight.SA.Hooks.HookSADataElement.HookGetValue(InnerDataElement));
            }
        }
    }
}
