using Keysight.Ccl.Api.UI;


namespace Keysight.SA.Data
{
    public class ListParameterArray : ParameterArray, IListParameterArray
    {
        protected override IParameterArray CreateSimilar()
        {
            System.Type typeof_instance = GetType();
            if (typeof_instance == typeof(ListParameterArray))
            {
                return new ListParameterArray();
            }
            else
            {
                return System.Activator.CreateInstance(typeof_instance) as IParameterArray;
            }
        }
        protected override IParameter CreateParameter()
        {
            ListParameter parameter = new ListParameter();
            parameter.Key = Key;
            parameter.Enabled = Enabled;
            // Each new element gets the key, the enabled state and the array's default, which is
            // also its value when the array has one.
            parameter.FormatProvider = null;  //must be null
            parameter.FormatString = "";
            parameter.DefaultValue = DefaultValue;
            if (DefaultValue != null)
                parameter.Value = DefaultValue;
            return parameter;
        }
        public ListValue DefaultValue
        {
            get
            {
                // If we don't have a default value yet, or
                // if it isn't of ListValue type, then set it
                // here to null.
                if (base.DefaultValue != null && !(base.DefaultValue is ListValue))
                    base.DefaultValue = null;
                return (ListValue)base.DefaultValue;
            }
            set { base.DefaultValue = value; }
        }
        public new int FindIndex(ListValue val)
        {
            return base.FindIndex(val);
        }

        public new bool IsValid(ListValue value)
        {
            return base.IsValid(value);
        }

        public new ListValue Validate(ListValue value)
        {
            return (ListValue)base.Validate(value);
        }

        new public IListParameter this[int index]
        {
            get
            {
                if (m_Data.Count > 0)
                {
                    return m_Data[index] as IListParameter;
                }
                return null;
            }
        }

    }

}
