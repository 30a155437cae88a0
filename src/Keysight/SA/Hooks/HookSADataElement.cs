using System;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Hooks
{
    /// <summary>
    /// Carries the value that a setting may have changed to.
    /// </summary>
    public class ValueEventArgs : EventArgs
    {
        public ValueEventArgs(object newValue)
        {
            NewValue = newValue;
        }

        public object NewValue { get; private set; }
    }

    /// <summary>
    /// Bridge from the SA data elements to the framework's data elements: reads, constrained
    /// writes, limits, accuracy and the may-have-changed signal that SADataElement turns into
    /// changed or not-changed events.
    /// </summary>
    public class HookSADataElement
    {
        public event EventHandler<ValueEventArgs> HookValueMayHaveChanged;

        /// <summary>
        /// Reports that the value may now be newValue, in the inner element's own type.
        /// </summary>
        public void ValueMayHaveChanged(object newValue)
        {
            EventHandler<ValueEventArgs> handler = HookValueMayHaveChanged;
            if (handler != null)
            {
                handler(this, new ValueEventArgs(newValue));
            }
        }

        #region --- Values ---

        /// <summary>
        /// Reads the value under the data lock.
        /// </summary>
        public static object HookGetValue(DataElement element)
        {
            return element.Value;
        }

        public static object HookGetUnlockedValue(DataElement element)
        {
            return element.UnlockedValue;
        }

        /// <summary>
        /// Constrains and stores the value, then reports that it may have changed.
        /// </summary>
        protected void HookSetValue(DataElement element, object value)
        {
            HookSetValue(element, value, true);
        }

        /// <summary>
        /// Constrains and stores the value; the may-have-changed report is made only when notify is set.
        /// </summary>
        protected void HookSetValue(DataElement element, object value, bool notify)
        {
            element.Value = value;
            if (notify)
            {
                ValueMayHaveChanged(element.UnlockedValue);
            }
        }

        /// <summary>
        /// Constrains and stores the value of an element that no SA data element owns.
        /// </summary>
        public static void StaticHookSetValue(DataElement element, object value)
        {
            element.Value = value;
        }

        protected static object Constrain(DataElement element, object value, SessionId sessionId)
        {
            return Constrain(element, value);
        }

        /// <summary>
        /// The value the element would hold. A whole number handed to a numeric element comes back
        /// as a whole number, as the int settings keep their values.
        /// </summary>
        protected static object Constrain(DataElement element, object value)
        {
            object result = element.Constrain(value);
            if (value is int && element is DoubleDataElement)
            {
                result = Convert.ToInt32(result);
            }
            return result;
        }

        public static bool IsWithinConstraints(DataElement element, object value)
        {
            return element.IsWithinConstraints(value);
        }

        public static object GetFactoryDefaultValue(DataElement element)
        {
            return element.FactoryDefaultValue;
        }

        public static void SetFactoryDefaultValue(DataElement element, object value)
        {
            element.FactoryDefaultValue = value;
        }

        #endregion // --- Values ---

        #region --- Numeric elements ---

        protected static void HookSetAccuracy(DoubleDataElement element, Accuracy accuracy)
        {
            element.Accuracy = accuracy;
        }

        protected static object HookGetPrecision(DoubleDataElement element)
        {
            return element.Precision;
        }

        protected static void HookSetPrecision(DoubleDataElement element, Precision precision)
        {
            element.Precision = precision;
        }

        protected static double HookGetMaxValue(DoubleDataElement element)
        {
            return element.MaxValue;
        }

        protected static double HookGetMinValue(DoubleDataElement element)
        {
            return element.MinValue;
        }

        protected static object GetEntryQuantizer(DoubleDataElement element)
        {
            return element.EntryQuantizer;
        }

        protected static void SetEntryQuantizer(DoubleDataElement element, INumericQuantizationProvider quantizer)
        {
            element.EntryQuantizer = quantizer;
        }

        protected static void SubscribeToMaxValueChanged(DoubleDataElement element, EventHandler handler)
        {
            element.MaxValueChanged += handler;
        }

        protected static void SubscribeToMinValueChanged(DoubleDataElement element, EventHandler handler)
        {
            element.MinValueChanged += handler;
        }

        protected static void UnsubscribeFromMaxValueChanged(DoubleDataElement element, EventHandler handler)
        {
            element.MaxValueChanged -= handler;
        }

        protected static void UnsubscribeFromMinValueChanged(DoubleDataElement element, EventHandler handler)
        {
            element.MinValueChanged -= handler;
        }

        /// <summary>
        /// Switches the internal unit, also to a unit of another enum; the number is kept.
        /// </summary>
        protected static void HookSetInternalUnit(QuantityDataElement element, Enum unit)
        {
            element.SetInternalUnit(unit);
        }

        #endregion // --- Numeric elements ---
    }
}
