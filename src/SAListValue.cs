using ListValue = Keysight.Ccl.Api.UI.ListValue;
using Type = System.Type;
using Keysight.SA.Hooks;
using System;
namespace Keysight.SA.Data {
    /// <summary>
    /// List value.
    /// </summary>
    public class SAListValue : HookSAListValue {
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="array">The underlying list.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="length">The length.</param>
        /// <param name="syncObject">An optionally synchronization object.</param>
        /// <remarks>
        /// Underlying list is not copied into the list value.
        /// </remarks>
        public SAListValue(Array array, int offset, int length, object syncObject) :
            base(array, offset, length, syncObject) {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="array">The underlying list.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="length">The length.</param>
        public SAListValue(Array array, int offset, int length) :
            this(array, offset, length, null) {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="array">The underlying list.</param>
        /// <remarks>
        /// Underlying list is not copied into the list value.
        /// </remarks>
        public SAListValue(Array array) :
            this(array, 0, (array == null) ? 0 : array.Length) {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="array">The underlying list.</param>
        /// <param name="elementType">Type of an individual element.</param>
        /// <param name="length">The length.</param>
        /// <param name="syncObject">An optional synchronization object.</param>
        /// <remarks>
        /// Underlying list is not copied into the list value.
        /// </remarks>
        public SAListValue(System.Collections.IList array, Type elementType, int length, object syncObject) :
            base(array, elementType, length, syncObject) {
        }

        /// <summary>
        /// Constructor that allows the user to create list value from a single 'value type' value.
        /// </summary>
        /// <param name="value">The value.</param>
        public SAListValue(ValueType value) :
            this(CreateBufferForValueType(value)) {
        }

        private static Array CreateBufferForValueType(ValueType value) {
            Type elementType = value.GetType();
            // IsPrimitive excludes decimal and structs, so those throw here; the string test
            // cannot match a ValueType argument.
            if (!elementType.IsPrimitive && (elementType != typeof(string)) && !elementType.IsEnum) {
                throw new ArgumentException("Array must contain a primitive datatype, enum, or string.", "elementType");
            }
            // The single value is wrapped in a one-element array, so the list value has length 1
            // and offset 0.
            Array buffer = Array.CreateInstance(elementType, 1);
            buffer.SetValue(value, 0);
            return buffer;
        }

        /// <summary>
        /// Gets the object used for synchronizing multithreaded access to the underlying array.
        /// </summary>
        public new object SyncRoot {
            get {
                return base.SyncRoot;
            }
        }

        /// <summary>
        /// Gets the underlying array.
        /// </summary>
        /// <remarks>
        /// Users must lock this in order to safely manipulate the array contents.
        /// </remarks>
        protected System.Collections.IList Buffer {
            get {
                return base.HookBuffer;
            }
        }

        /// <summary>
        /// Gets the offset.
        /// </summary>
        protected int Offset {
            get {
                return base.HookOffset;
            }
        }
    }
}
