/*
 * Holds a parameter array whose elements are enum parameters that share one member table and one
 * enum type. The default value falls back to the enum's first member whenever it is missing or not
 * an enum, and changing the enum type resets it the same way. Replacing the member table pushes it
 * into every existing element, while cloning gives the copy its own table with copied entries. The
 * generic subclass fixes the enum type to TVal, rejects a non-enum TVal at run time, and adds a
 * typed default and typed lookup and validation members.
 */
using System;



namespace Keysight.SA.Data
{
    public class EnumParameterArray : ParameterArray, IEnumParameterArray
    {
        protected EnumMemberInfoHashtable m_members;
        private Type m_enumType;
        /// <summary>
        /// Takes the enum type and a fresh member table from defaultValue's runtime type, so a null
        /// defaultValue throws NullReferenceException.
        /// </summary>
        public static EnumParameterArray EasyCreateEnumParameterArray(Enum defaultValue, bool wrapAround)
        {
            EnumMemberInfoHashtable members = new EnumMemberInfoHashtable(defaultValue.GetType(), null);
            EnumParameterArray parameterArray = new EnumParameterArray(defaultValue.GetType(), members, wrapAround);
            parameterArray.DefaultValue = defaultValue;
            return parameterArray;
        }
        protected override IParameterArray CreateSimilar()
        {
            Type typeof_instance = this.GetType();
            if (typeof_instance == typeof(EnumParameterArray))
            {
                // The exact type is rebuilt with the current default and wrap-around setting, and
                // its member table is built anew from the enum type rather than copied from this
                // array; subclasses need a public parameterless constructor for Activator.
                return EasyCreateEnumParameterArray(this.DefaultValue, this.WrapAround);
            }
            else
            {
                return System.Activator.CreateInstance(typeof_instance) as IParameterArray;
            }
        }
        protected bool WrapAround { get; private set; }
        /// <summary>
        /// Leaves the enum type null, so EnumType must be set before DefaultValue is read, or
        /// Enum.GetValues receives a null type.
        /// </summary>
        public EnumParameterArray()
        {
            WrapAround = false;
        }

        public EnumParameterArray(Type enumType, EnumMemberInfoHashtable members, bool wrapAround)
        {
            this.m_enumType = enumType;
            this.WrapAround = wrapAround;
            this.m_members = members;
            SetDefaultValueToEnumDefault();
        }
        protected override IParameter CreateParameter()
        {
            EnumParameter parameter = new EnumParameter(this.m_enumType, false, null) { WrapAround = WrapAround };
            parameter.DefaultValue = DefaultValue;
            parameter.Key = Key;
            parameter.Enabled = Enabled;
            parameter.FormatProvider = null;
            parameter.FormatString = "";
            parameter.Members = Members;
            parameter.Value = DefaultValue;
            return parameter;
        }

        public virtual System.Type EnumType
        {
            get { return m_enumType; }
            // Ignores null and a type equal to the current one. A different enum type replaces the
            // current one and resets the default to its first member, and Members and existing
            // elements are left as they are.
            set
            {
                if (value == null)
                    return;
                if (m_enumType == null || m_enumType != value)
                {
                    if (value.IsEnum == false)
                        throw new System.InvalidOperationException("EnumType must be an enum!");

                    m_enumType = value;
                    SetDefaultValueToEnumDefault();
                }
            }

        }

        public virtual EnumMemberInfoHashtable Members
        {
            get { return m_members; }
            set
            {
                // Every existing element gets the new table; elements are cast to EnumParameter,
                // so an element of another type throws InvalidCastException.
                if (m_members != value)
                {
                    m_members = value;
                    if (m_Data.Count > 0)
                        for (int i = 0; i < m_Data.Count; i++)
                            ((EnumParameter)m_Data[i]).Members = m_members;
                }
            }
        }

        public Enum DefaultValue
        {
            get
            {
                // If we don't have a default value yet, or
                // if it isn't of the proper type, than set it
                // here to the first entry in the enum.
                if (base.DefaultValue == null || base.DefaultValue.GetType().IsEnum == false)
                    SetDefaultValueToEnumDefault();
                return (Enum)base.DefaultValue;
            }
            set { if ((object)DefaultValue != (object)value) { base.DefaultValue = value; } }
        }

        /// <summary>
        /// Unlike the numeric arrays, this indexer has no empty check: the index goes straight to
        /// m_Data.
        /// </summary>
        public new IEnumParameter this[int index]
        {
            get { return m_Data[index] as IEnumParameter; }
        }
        protected override void CloneValues(IParameterArray clone)
        {
            // After the base copy, the clone's table is dropped and replaced by a new one holding
            // a new EnumMemberInfo per entry, so the two arrays share neither the table nor its
            // entries. Setting Members on the clone also passes each table to the clone's existing
            // elements.
            base.CloneValues(clone);
            if (clone is IEnumParameterArray)
            {
                EnumParameterArray paraArrayClone = clone as EnumParameterArray;
                if (paraArrayClone.Members != null)
                {
                    paraArrayClone.Members = null;
                }
                if (Members != null)
                {
                    if (paraArrayClone.Members == null)
                    {
                        paraArrayClone.Members = new EnumMemberInfoHashtable();
                    }
                    foreach (EnumMemberInfo enumMemInfo in Members.GetEnumMemberInfo())
                    {
                        paraArrayClone.Members.Add(new EnumMemberInfo(enumMemInfo.EnumValue, enumMemInfo.NameInvariant, enumMemInfo.DisplayNameGetMethod, enumMemInfo.SCPIString, enumMemInfo.DefaultEnableState, enumMemInfo.DefaultEnableState));
                    }
                }
            }
        }
        private void SetDefaultValueToEnumDefault()
        {
            // Enum.GetValues sorts members by the unsigned magnitude of their values, so for enum
            // { B = 2, A = 1 } the default becomes A. Assigning base.DefaultValue instead of the
            // property matters, because the property's setter reads the getter, and the getter
            // calls this method.
            Array enumValues = Enum.GetValues(m_enumType);
            if (enumValues.Length == 0)
                throw new InvalidOperationException(
                    "Enums of size 0 are not allowed.");
            base.DefaultValue = (Enum)enumValues.GetValue(0);
        }

    }

    /// <summary>
    /// The constraint admits non-enum structs such as int, so the parameterless constructor and the
    /// factory call VerifyTVal, which throws InvalidOperationException for them.
    /// </summary>
    public class EnumParameterArray<TVal> : EnumParameterArray, IEnumParameterArray<TVal> where TVal : struct, System.IComparable, System.IFormattable
    {
        static public EnumParameterArray<TVal> EasyCreateEnumParameterArray(TVal defaultValue, bool wrapAround)
        {
            VerifyTVal();

            EnumMemberInfoHashtable members = new EnumMemberInfoHashtable(typeof(TVal), null);

            EnumParameterArray<TVal> parameterArray = new EnumParameterArray<TVal>(members, wrapAround);
            parameterArray.DefaultValue = defaultValue;
            return parameterArray;
        }
        public EnumParameterArray()
        {
            VerifyTVal();
            base.EnumType = typeof(TVal);
        }

        public EnumParameterArray(EnumMemberInfoHashtable members, bool wrapAround)
            : base(typeof(TVal), members, wrapAround)
        {
            VerifyTVal();
        }

        static private void VerifyTVal()
        {
            if (!typeof(TVal).IsEnum)
            {
                throw new System.InvalidOperationException(System.String.Format("{0} must be an enum!", typeof(TVal).Name));
            }
        }
        protected override IParameterArray CreateSimilar()
        {
            System.Type typeof_instance = this.GetType();
            // Unlike the non-generic version, the copy starts with TVal's first member as its
            // default, not with this array's default.
            if (typeof_instance == typeof(EnumParameterArray<TVal>))
            {
                var members = new EnumMemberInfoHashtable(typeof(TVal), null);
                return new EnumParameterArray<TVal>(members, WrapAround);
            }
            else
            {
                return System.Activator.CreateInstance(typeof_instance) as IParameterArray;
            }
        }
        protected override IParameter CreateParameter()
        {
            EnumParameter<TVal> parameter = new EnumParameter<TVal>(false, null) { WrapAround = WrapAround };
            parameter.DefaultValue = DefaultValue;
            parameter.Key = Key;
            parameter.Enabled = Enabled;
            parameter.FormatProvider = null;
            parameter.FormatString = "";
            parameter.Members = Members;
            parameter.Value = DefaultValue;
            return parameter;
        }

        public override Type EnumType
        {
            get { return base.EnumType; }
            // Ignores every assignment, so the enum type stays TVal once the constructor has set
            // it through the base setter.
            set { }
        }

        new public IEnumParameter<TVal> this[int index]
        {
            get { return m_Data[index] as IEnumParameter<TVal>; }
        }

        public new TVal DefaultValue
        {
            // Unboxes the base default; reading it can first reset the default to TVal's first
            // member through the base getter.
            get { return (TVal)(object)base.DefaultValue; }
            // CompareTo compares by value, so the base default is written only when the new member
            // differs from the current one.
            set { if (DefaultValue.CompareTo(value) != 0) { base.DefaultValue = (Enum)(object)value; } }
        }
        public int FindIndex(TVal val)
        {
            return base.FindIndex(val);
        }

        public bool IsValid(TVal value)
        {
            return base.IsValid(value);
        }

        public TVal Validate(TVal value)
        {
            return (TVal)base.Validate(value);
        }

    }

}
