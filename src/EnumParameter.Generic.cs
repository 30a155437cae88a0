/*
 * Lets callers read and write an enum parameter as the enum type TVal by casting the base class's
 * object-valued properties, falling back to defaults when those are null. Every constructor ends
 * in the protected one that hands an SAEnumDataElement to the base. When no default is given,
 * Enum.GetValues(typeof(TVal))[0] is used. EnumParamPreDefMemberBase serves subclasses that add a
 * fixed member list in their own parameterless constructor. It turns off member cloning and makes
 * CreateSimilar build a fresh TParam, so a copy gets its members by running that constructor
 * again.
 */
using System;
using System.Diagnostics;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Hooks;


#pragma warning disable 1591

namespace Keysight.SA.Data
{
    /// <summary>
    /// Implementation of a strongly typed enum parameter.
    /// The type TVal must be an enum type.
    /// </summary>
    /// <typeparam name="TVal"></typeparam>
    public class EnumParameter<TVal> : EnumParameter, IEnumParameter<TVal>
        where TVal : struct, IComparable, IFormattable
    {
        /// <summary>
        /// No default is supplied, so the data element is seeded with the lowest-valued member of
        /// TVal, e.g. A for an enum declared as { A, B }.
        /// </summary>
        public EnumParameter(bool autoGenerateMembers = false, EnumDisplayNameDelegate displayNameGetMethod = null)
			: this(new SAEnumDataElement(GetTValDefaultValue()), autoGenerateMembers, displayNameGetMethod)
		{}

		/// <summary>
		/// Accepts the default as System.Enum, letting a subclass choose which member starts as the
		/// default instead of the lowest-valued one.
		/// </summary>
		protected EnumParameter(Enum defaultValue, bool autoGenerateMembers = false, EnumDisplayNameDelegate displayNameGetMethod = null)
			: this(new SAEnumDataElement(defaultValue), autoGenerateMembers, displayNameGetMethod)
		{}

	    /// <summary>
	    /// Every other constructor funnels here, so the base always receives an SAEnumDataElement.
	    /// </summary>
	    protected EnumParameter(SAEnumDataElement dataElement, bool autoGenerateMembers, EnumDisplayNameDelegate displayNameGetMethod)
            :base(dataElement, autoGenerateMembers, displayNameGetMethod)
	    { }

	    /// <summary>
	    /// Builds a parameter of the same closed generic type with the same flags; its default
	    /// reverts to the lowest-valued member because no default is passed on.
	    /// </summary>
	    protected override EnumParameter CreateSimilar(bool autoGenerateMembers, EnumDisplayNameDelegate displayNameGetMethod)
	    {
		    return new EnumParameter<TVal>(autoGenerateMembers, displayNameGetMethod);
	    }

	    #region public methods and properties

		/// <summary>
		/// Casts the stored default to TVal while one exists and otherwise returns the
		/// lowest-valued member, so the getter never yields null.
		/// </summary>
		public virtual new TVal DefaultValue
        {
            get
            {
                if (base.DefaultValueAsObject != null)
                {
                    return (TVal) base.DefaultValue;
                }
                else
                {
                    return GetTValDefaultValue();
                }
            }
            set
            {
                base.DefaultValue = value;
            }
        }

        /// <summary>
        /// Exposes the base parameter array through its typed interface; the cast throws
        /// InvalidCastException if the array does not implement IParameterArray&lt;TVal&gt;.
        /// </summary>
        public IParameterArray<TVal> ParameterArrayTypedValue
        {
            get { return (IParameterArray<TVal>)this.ParameterArray; }
        }

        /// <summary>
        /// With no stored previous value this falls back to DefaultValue, not to the lowest-valued
        /// member, so changing the default changes what is returned here.
        /// </summary>
        public virtual new TVal PreviousValue
        {
            get
            {
                if (base.PreviousValueAsObject != null)
                {
                    return (TVal) base.PreviousValueAsObject;
                }
                else
                {
                    return DefaultValue;
                }
            }
        }

        /// <summary>
        /// Reads fall back to DefaultValue while the base value is null; writes box the TVal into
        /// the base ValueAsObject setter.
        /// </summary>
        public virtual new TVal Value
        {
            get
            {
                if (base.ValueAsObject != null)
                {
                    return (TVal) base.ValueAsObject;
                }
                else
                {
                    return DefaultValue;
                }
            }
            set
            {
                base.ValueAsObject = value;
            }
        }

        /// <summary>
        /// Checks base.Value for null but returns the base locked value cast to TVal, or
        /// DefaultValue otherwise.
        /// </summary>
        public virtual new TVal ValueLocked
        {
            get
            {
                if (base.Value != null)
                {
                    return (TVal) base.ValueLockedAsObject;
                }
                else
                {
                    return DefaultValue;
                }
            }
        }

        public virtual bool IsValid(TVal value)
        {
            return base.IsValid(value);
        }

        /// <summary>
        /// Both typed overloads pass the boxed value to the base; Validate casts the base result
        /// back, so that result must unbox to TVal.
        /// </summary>
        public virtual TVal Validate(TVal value)
        {
            return (TVal)base.Validate(value);
        }

        /// <summary>
        /// Wraps this parameter and the value in a queue item and hands it to the AsyncSetter
        /// singleton; Value is not assigned in this method.
        /// </summary>
        public void AsyncSetValue(TVal value)
        {
            var asyncSetQueueItem = new AsyncSetQueueItem<EnumParameter<TVal>, TVal>(this, value);
            AsyncSetter.Instance.EnqueueRequest(asyncSetQueueItem);
        }

        #endregion

        #region helper methods

        /// <summary>
        /// Forwards a queried value to the base only when its runtime type is exactly TVal and it
        /// differs from the current Value. E.g. with TVal = ExpRepeat, a boxed Repeat while Value
        /// is Exponential is forwarded, but a boxed int 1 or a boxed Exponential is dropped.
        /// </summary>
        protected override void SyncOnDynamicQuery(object value)
        {
            if(value.GetType() == typeof(TVal))
            {
                if(((TVal) value).CompareTo(Value) !=0 )
                {
                    base.SyncOnDynamicQuery(value);
                }
            }
        }

        /// <summary>
        /// Debug-only cross-check: the typed Value must equal the data element's value and the
        /// cached value, each compared only when it holds a TVal.
        /// </summary>
        protected override void AssertValueIsConsistent()
        {
            var val = Value;
            const string message = Constants.ValueIsInconsistentMessage;
            if (DataElement.Value.GetType() == typeof(TVal))
            {
                // Going through object lets the value be unboxed to the generic TVal.
                var typedValue = (TVal)(object)DataElement.Value;
                var r = val.CompareTo(typedValue);
                Debug.Assert(r == 0, message);
            }
            if (InternalCachedValue.GetType() == typeof(TVal))
            {
                var r = val.CompareTo((TVal) InternalCachedValue);
                Debug.Assert(r == 0, message);
            }
        }

        /// <summary>
        /// Returns the enum's first value.
        /// </summary>
        /// <returns></returns>
        private static TVal GetTValDefaultValue()
        {
            // GetValues orders members by underlying value, compared as unsigned, so index 0 is
            // the lowest-valued member rather than necessarily the first declared; for an enum
            // with no members GetValue(0) throws.
            return (TVal) System.Enum.GetValues(typeof (TVal)).GetValue(0);
        }

        #endregion
    }

    /// <summary>
    /// Defines an enumeration type parameter that provides pre-defined members from base derived classes.
    /// </summary>
    /// <typeparam name="TVal">The enumeration data type.</typeparam>
    /// <typeparam name="TParam">The derrived data type.</typeparam>
    public abstract class EnumParamPreDefMemberBase<TVal, TParam> : EnumParameter<TVal>
        where TVal : struct, IComparable, IFormattable
        where TParam : EnumParameter<TVal>, new()
    {
        protected EnumParamPreDefMemberBase(bool autoGenerateMembers = false, EnumDisplayNameDelegate displayNameGetMethod = null) : base(autoGenerateMembers, displayNameGetMethod)
        {}

        protected EnumParamPreDefMemberBase(Enum defaultValue, bool autoGenerateMembers = false, EnumDisplayNameDelegate displayNameGetMethod = null) : base(defaultValue, autoGenerateMembers, displayNameGetMethod)
        {}

        protected EnumParamPreDefMemberBase(SAEnumDataElement dataElement, bool autoGenerateMembers, EnumDisplayNameDelegate displayNameGetMethod) : base(dataElement, autoGenerateMembers, displayNameGetMethod)
        { }

        /// <summary>
        /// Disables cloning of members since we are defining our fixed set of members in the contructor.
        /// </summary>
        protected override bool CanCloneMembers
        {
            get { return false; }
        }

        protected override EnumParameter CreateSimilar(bool autoGenerateMembers, EnumDisplayNameDelegate displayNameGetMethod)
        {
            // Both arguments are ignored. The new TParam takes its flags, default and members from
            // its own parameterless constructor, which is why TParam carries the new() constraint.
            return new TParam();
        }
    }
}
