/*
 * Base class that owns a replaceable inner DataElement and turns low-level hook notifications into
 * typed change events. The constructor seeds a ParameterCache with the factory default and calls
 * CreateInnerDataElement. That method asks the subclass's OnCreateInnerDataElement for a new inner
 * element, can carry over the current value, swaps the new element in and raises
 * InnerDataElementChanged. Subclass setters that change construction parameters call
 * CreateInnerDataElement again with a fresh cache. Hook value notifications are compared with the
 * last seen value under the shared SyncRoot lock, raising either ValueChanged or ValueNotChanged,
 * followed by the matching after-event outside the lock.
 */
using System;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Hooks;

namespace Keysight.SA.Data
{
    public abstract class SADataElement : HookSADataElement
    {
        protected abstract DataElement OnCreateInnerDataElement(object factoryDefaultValue, ParameterCache parameterCache);

        protected SADataElement(object initialFactoryDefaultValue, ParameterCache parameterCache)
        {
            // IsFirstCreation tells OnCreateInnerDataElement that there is no old inner element
            // yet, so it must not read the current value or unhook from a previous element.
            parameterCache.IsFirstCreation = true;
            parameterCache.Add("FactoryDefaultValue", initialFactoryDefaultValue);
            // This calls the abstract factory before any derived constructor body has run. A
            // subclass must therefore put all its parameters into the cache beforehand, as
            // SADoubleDataElement does in its base-call argument.
            CreateInnerDataElement(true, parameterCache);

            // Seeds the comparison baseline for ValueMayHaveChangedEventHandler with the factory
            // default.
            _PreviousValue = initialFactoryDefaultValue;
            HookValueMayHaveChanged += ValueMayHaveChangedEventHandler;
        }

        public virtual object Constrain(object valueToConstrain,  Ccl.Api.SessionId sessionId)
        {
            return Constrain(InnerDataElement, valueToConstrain, sessionId);
        }

        public virtual object Constrain(object valueToConstrain)
        {
            return Constrain(InnerDataElement, valueToConstrain);
        }

        protected void CreateInnerDataElement(bool keepCurrentValue, ParameterCache parameterCache)
        {
            // Freezing blocks only this rebuild; the typed Value setters do not check IsFrozen.
            if(IsFrozen)
            {
                throw new InvalidOperationException("The data element is frozen.");
            }

            object factoryDefaultValue = parameterCache.Extract(this, "FactoryDefaultValue");
            DataElement newInnerDataElement = OnCreateInnerDataElement(factoryDefaultValue, parameterCache);

            object currentValue = factoryDefaultValue;
            bool shouldValueChange = false;
            if (!parameterCache.IsFirstCreation)
            {
                if (keepCurrentValue)
                {
                    // Integer elements expose Value as a boxed int while their inner element is a
                    // DoubleDataElement, so the value is converted first; for example, an int 5 is
                    // written as 5.0.
                    if (newInnerDataElement is DoubleDataElement)
                    {
                        HookSetValue(newInnerDataElement, Convert.ToDouble(Value), false);
                    }
                    else
                    {
                        HookSetValue(newInnerDataElement, Value, false);
                    }
                    // Value still reads the old inner element here, because the swap happens
                    // below.
                    currentValue = Value;
                }
                // Both sides read the old element, so keeping the current value makes them equal
                // and no ValueChanged is raised. Without keeping, the event fires when the factory
                // default differs from the old value, compared as boxed objects.
                shouldValueChange = !currentValue.Equals(Value);
            }

            _InnerDataElement = newInnerDataElement;

            // InnerDataElementChanged is always raised before any ValueChanged from the same
            // rebuild.
            OnInnerDataElementChanged(EventArgs.Empty);
            if (shouldValueChange)
            {
                OnValueChanged(EventArgs.Empty);
            }
        }



        #region --- Properties: Visible ---
        //---------------------------------------------------------------------------

        #region --- FactoryDefaultValue Property with change event ---
        //..........................................................

        // factoryDefaultValue
        protected abstract object FactoryDefaultValueAsObject { get; set; }

        public event EventHandler FactoryDefaultValueChanged;
        protected virtual void OnFactoryDefaultValueChanged(EventArgs e)
        {
            if (FactoryDefaultValueChanged != null)
            {
                FactoryDefaultValueChanged(this, e);
            }
        }

        public object FactoryDefaultValue     // This must have both a getter and setter to calm the custom data elements software.
        {
            get { return FactoryDefaultValueAsObject; }
            set
            {
                object originalFactoryDefaultValue = FactoryDefaultValueAsObject;
                FactoryDefaultValueAsObject = value;
                // The stored object is compared, boxed, with the value as passed, so types matter:
                // an int 3 and a double 3.0 are not equal and would raise the event.
                if (!Object.Equals(originalFactoryDefaultValue, value))
                {
                    OnFactoryDefaultValueChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #region --- InnerDataElement Property with change event ---
        //..........................................................

        public event EventHandler InnerDataElementChanged;
        protected virtual void OnInnerDataElementChanged(EventArgs e)
        {
            if (InnerDataElementChanged != null)
            {
                InnerDataElementChanged(this, e);
            }
        }

        public virtual DataElement InnerDataElement { get { return _InnerDataElement; } }

        public bool IsFrozen { get { return _IsFrozen; } }

        #region --- Freeze Method ---
        //..........................................................

        public void Freeze()
        {
            _IsFrozen = true;
        }

        #endregion // --- Freeze Method ---

        #endregion // --- InnerDataElement Property with change event ---

        #region --- Value Property with change event ---
        //..........................................................

        public object Value
        {
            get { return ValueAsObject; }
            set { ValueAsObject = value; }
        }

        protected abstract object ValueAsObject { get; set; }

        public object ValueLocked { get { return ValueLockedAsObject; } }

        protected abstract object ValueLockedAsObject { get; }

 
        #region --- ValueChanged ---

        public event EventHandler ValueChanged;
        internal void InvokeValueChangedHandler(EventArgs e)
        {
            OnValueChanged(e);
        }
        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        #endregion // --- ValueChanged ---

        /// <summary>
        /// Turns one hook notification into exactly one of ValueChanged or ValueNotChanged, then
        /// one matching after-event.
        /// </summary>
        private void ValueMayHaveChangedEventHandler(object sender, ValueEventArgs e)
        {
            bool onValueChangedCalled = false;
            bool onValueNotChangedCalled = false;

            // Lock the sync root so that OnValueChanged and OnValueNotChanged are both called within the lock.
            lock (HookDataElement.SyncRoot)
            {
                object newValue = e.NewValue;
                // A double new value is truncated toward zero when the last seen value is an int.
                // A previous 4 and a new 4.0 therefore count as unchanged, and so does a new 4.7.
                if(_PreviousValue is int && newValue is double)
                {
                    newValue = (int)(double)newValue;
                }

                if (Equals(newValue, _PreviousValue))
                {
                    OnValueNotChanged(EventArgs.Empty);
                    onValueNotChangedCalled = true;
                }
                else
                {
                    OnValueChanged(EventArgs.Empty);
                    onValueChangedCalled = true;
                }

                // The baseline becomes the typed current Value rather than the raw event value, so
                // integer elements store an int here.
                _PreviousValue = Value;
            }

            // The after-events run outside the lock, so their handlers do not hold SyncRoot.
            if (onValueChangedCalled)
            {
                OnAfterValueChanged(EventArgs.Empty);
            }
            if (onValueNotChangedCalled)
            {
                OnAfterValueNotChanged(EventArgs.Empty);
            }
        }



        #region --- AfterValueMayHaveChanged ---
        //..........................................................

        public event EventHandler AfterValueMayHaveChanged;
        /// <summary>
        /// Raises AfterValueMayHaveChanged, and only after a change was detected.
        /// </summary>
        protected virtual void OnAfterValueChanged(EventArgs e)
        {
            if (AfterValueMayHaveChanged != null)
            {
                AfterValueMayHaveChanged(this, e);
            }
        }

        #endregion // --- AfterValueMayHaveChanged ---

        #region --- ValueNotChanged ---
        //..........................................................

        public event EventHandler ValueNotChanged;
        internal void InvokeValueNotChangedHandler(EventArgs e)
        {
            OnValueNotChanged(e);
        }
        protected virtual void OnValueNotChanged(EventArgs e)
        {
            if (ValueNotChanged != null)
            {
                ValueNotChanged(this, e);
            }
        }

        #endregion // --- ValueNotChanged ---

        #region --- AfterValueMayNotHaveChanged ---
        //..........................................................

        public event EventHandler AfterValueMayNotHaveChanged;
        /// <summary>
        /// Raises AfterValueMayNotHaveChanged, and only when the value was found unchanged.
        /// </summary>
        protected virtual void OnAfterValueNotChanged(EventArgs e)
        {
            if (AfterValueMayNotHaveChanged != null)
            {
                AfterValueMayNotHaveChanged(this, e);
            }
        }

        #endregion // --- AfterValueMayNotHaveChanged ---

        #endregion // --- Value Property with change event ---

        #endregion // --- Properties: Visible ---

        #region --- Private Members ---
        //---------------------------------------------------------------------------

        private DataElement _InnerDataElement;
        private bool _IsFrozen;
        private object _PreviousValue;

        #endregion // --- Private Members ---
    }
}
