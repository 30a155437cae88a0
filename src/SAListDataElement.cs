using Accuracy = Keysight.Ccl.Api.UI.Accuracy;
using DataElement = Keysight.Ccl.Api.UI.DataElement;
using Enum = System.Enum;
using HookSADataElement = Keysight.SA.Hooks.HookSADataElement;
using IList = System.Collections.IList;
using ListDataElement = Keysight.Ccl.Api.UI.ListDataElement;
using NondecimalDataElement = Keysight.Ccl.Api.UI.NondecimalDataElement;
using System;
using ListValue = Keysight.Ccl.Api.UI.ListValue;
namespace Keysight.SA.Data {
    /// <summary>
    /// List data element.
    /// </summary>
    public class SAListDataElement : SADataElement {

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <remarks>
        /// A value must be specified for the sake of knowing the list type.
        /// </remarks>
        public SAListDataElement() : this(new ListValue(new double[1]), new ParameterCache()) {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        protected SAListDataElement(ListValue initialFactoryDefaultValue, ParameterCache parameterCache) : base(initialFactoryDefaultValue, parameterCache) {
        }

        /// <summary>
        /// Only list elements built as ListDataElementWithMaxLength carry MaxLength; the nondecimal
        /// subclass builds a different inner element and lands here.
        /// </summary>
        private void AssertMaxLengthSupported() {
            if (!(InnerDataElement is ListDataElementWithMaxLength)) {
                throw new NotSupportedException("This data element does not support the max length feature.");
            }
        }

        /// <summary>
        /// Creates the inner list core data element.
        /// </summary>
        protected virtual DataElement OnCreateInnerListDataElement(ListValue factoryDefaultValue, ParameterCache parameterCache) {
            ListDataElementWithMaxLength listDataElement = new ListDataElementWithMaxLength(factoryDefaultValue);
            // On recreation the old inner element is still current, so MaxLength reads its length
            // before the new element replaces it.
            if (!parameterCache.IsFirstCreation) {
                // stuff was recreated, copy state when possible and applicable
                listDataElement.MaxLength = MaxLength;
            }
            return listDataElement;
        }

        /// <summary>
        /// Creates the inner core data element.
        /// Sealed to force child classes to create their own inner data element.
        /// </summary>
        protected sealed override DataElement OnCreateInnerDataElement(object factoryDefaultValue, ParameterCache parameterCache) {
            // The base hands over an untyped default; a non-ListValue here throws
            // InvalidCastException.
            return OnCreateInnerListDataElement((ListValue)factoryDefaultValue, parameterCache);
        }

        /// <summary>
        /// Gets or sets the type of a single element in the list.
        /// </summary>
        public Type ElementType {
            get {
                return FactoryDefaultValue.ElementType;
            }
            set {
                // Setting the same type is a no-op, so the inner element and its current value
                // stay intact.
                if (ElementType != value) {
                    object defaultElement;
                    if (value.IsEnum) {
                        // An enum with no members makes GetValue(0) throw
                        // IndexOutOfRangeException.
                        defaultElement = Enum.GetValues(value).GetValue(0);
                    } else if (value == typeof(bool)) {
                        defaultElement = false;
                    } else if (value == typeof(double)) {
                        defaultElement = 0.0;
                    } else if (value == typeof(int)) {
                        defaultElement = 0;
                    } else if (value == typeof(string)) {
                        defaultElement = String.Empty;
                    } else {
                        throw new NotSupportedException("Unsupported list type.");
                    }
                    // The new factory default is a single-element list holding the zero value of
                    // the type, mirroring the default constructor's one-element double array.
                    Array args = Array.CreateInstance(value, 1);
                    args.SetValue(defaultElement, 0);
                    ListValue newDefaultList = new ListValue(args);
                    ParameterCache cache = new ParameterCache();
                    cache.Add("FactoryDefaultValue", newDefaultList);
                    // Recreates the inner element with the new default, so the previous list
                    // contents are not carried over to the new type.
                    CreateInnerDataElement(false, cache);
                }
            }
        }

        /// <summary>
        /// Gets/sets the factory default value in its native type as an object.
        /// </summary>
        protected override object FactoryDefaultValueAsObject {
            get {
                return this.FactoryDefaultValue;
            }
            set {
                this.FactoryDefaultValue = (ListValue)value;
            }
        }

        /// <summary>
        /// Gets/sets the factory default value in its native type.
        /// </summary>
        public ListValue FactoryDefaultValue {
            get {
                return (ListValue)Keysight.SA.Hooks.HookSADataElement.GetFactoryDefaultValue(InnerDataElement);
            }
            set {
                Keysight.SA.Hooks.HookSADataElement.SetFactoryDefaultValue(InnerDataElement, value);
            }
        }

        /// <summary>
        /// Gets the inner list data element.
        /// </summary>
        public override DataElement InnerDataElement {
            get {
                // The nondecimal subclass's inner element is not a ListDataElement, so the cast
                // below would throw for it.
                if (this is SANondecimalDataElement) {
                    return (NondecimalDataElement)BaseInnerDataElement;
                }
                return (ListDataElement)base.InnerDataElement;
            }
        }

        /// <summary>
        /// Used to provide low level access to InternalDataElement from derived classes.
        /// </summary>
        protected DataElement BaseInnerDataElement {
            get {
                return base.InnerDataElement;
            }
        }

        /// <summary>
        /// Gets/sets the MaxLength.
        /// </summary>
        public int MaxLength {
            get {
                AssertMaxLengthSupported();
                return ((ListDataElementWithMaxLength)this.InnerDataElement).MaxLength;
            }
            set {
                // Fails with NotSupportedException before casting, instead of an
                // InvalidCastException.
                AssertMaxLengthSupported();
                ((ListDataElementWithMaxLength)this.InnerDataElement).MaxLength = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum length error message.
        /// </summary>
        public string MaxLengthErrorMessage {
            get {
                AssertMaxLengthSupported();
                return ((ListDataElementWithMaxLength)this.InnerDataElement).MaxLengthErrorMessage;
            }
            set {
                AssertMaxLengthSupported();
                ((ListDataElementWithMaxLength)this.InnerDataElement).MaxLengthErrorMessage = value;
            }
        }

        /// <summary>
        /// Gets/sets the value in its native type as an object.
        /// </summary>
        protected override object ValueAsObject {
            get {
                return this.Value;
            }
            set {
                this.Value = (ListValue)value;
            }
        }

        /// <summary>
        /// Gets/sets the value in its native type.
        /// </summary>
        public ListValue Value {
            get {
                return (ListValue)HookSADataElement.HookGetUnlockedValue(InnerDataElement);
            }
            set {
                HookSetValue(InnerDataElement, value);
            }
        }

        /// <summary>
        /// Gets the value in its native type as an object, ignoring any remote lock conditions.
        /// </summary>
        protected override object ValueLockedAsObject {
            get {
                return ValueLocked;
            }
        }

        /// <summary>
        /// Gets the value in its native type, ignoring any remote lock conditions.
        /// </summary>
        public ListValue ValueLocked {
            get {
                return (ListValue)HookSADataElement.HookGetValue(InnerDataElement);
            }
        }
    }
}
