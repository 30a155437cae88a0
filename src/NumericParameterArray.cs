/*
 * Provides the numeric layer over ParameterArray. A plain base class casts elements to
 * INumericParameter. A generic base class keeps array-wide minimum and maximum limits, pushes them
 * to every element when they change, copies them into clones, and answers SCPI queries for one
 * element. OnCreateScpiQuery builds a query with an optional argument that chooses among Minimum,
 * Maximum and the default behaviour, and routes it to ScpiQuery, which maps the numeric suffix to
 * an element index.
 */
using System;


namespace Keysight.SA.Data
{
    public abstract class NumericParameterArray : ParameterArray, INumericParameterArray
    {
        new public INumericParameter this[int index]
        {
            get
            {
                // An empty array returns null for any index instead of indexing the list.
                if (m_Data.Count > 0)
                {
                    return m_Data[index] as INumericParameter;
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Elements in m_Data are cast directly to TParam, so every element the array creates must
    /// implement INumericParameter&lt;TVal&gt;.
    /// </summary>
    public abstract class NumericParameterArray<TVal, TParam> : NumericParameterArray, INumericParameterArray<TVal>
    where TVal : struct, IComparable, IFormattable, IComparable<TVal>, IEquatable<TVal>
    where TParam : INumericParameter<TVal>
    {
        private TVal m_MinimumValue;
        private TVal m_MaximumValue;

        /// <summary>
        /// These are read in the base constructor, so overrides run before the subclass constructor
        /// body and must not depend on fields that the body sets.
        /// </summary>
        protected abstract TVal DefaultMinValue { get; }
        protected abstract TVal DefaultMaxValue { get; }

        /// <summary>
        /// The signature matches ScpiQuery, so QueryUIAction can call it with the suffix and the
        /// query argument.
        /// </summary>
        private delegate object ScpiQueryDelegate(int numericSuffix, QueryParameterValue queryParameterValue);

        public NumericParameterArray()
        {
            m_MinimumValue = DefaultMinValue;
            m_MaximumValue = DefaultMaxValue;
            base.DefaultValue = default(TVal);
        }

        public new TVal DefaultValue
        {
            get
            {
                // If the stored default has another type, for example a boxed int 5 in a double
                // array, it is reset to default(TVal), here 0.0, so the cast below cannot throw.
                if (base.DefaultValue == null || base.DefaultValue.GetType() != typeof(TVal))
                {
                    base.DefaultValue = default(TVal);
                }
                return (TVal)base.DefaultValue;
            }
            set
            {
                // Reading DefaultValue first also repairs a mistyped stored value; the base value
                // is written only when the new value compares as different.
                if (DefaultValue.CompareTo(value) != 0)
                {
                    base.DefaultValue = value;
                }
            }
        }

        private object ScpiQuery(int numericSuffix, QueryParameterValue queryParameterValue)
        {
            // The suffix is offset by ScpiBase; for example, with ScpiBase 1, suffix 3 addresses
            // index 2.
            var index = numericSuffix - ScpiBase;
            var param = (TParam)this[index];
            object returnValue;

            switch (queryParameterValue)
            {
                // Minimum and Maximum report the element's own limits, not the array-wide
                // MinimumValue and MaximumValue.
                case QueryParameterValue.Minimum:
                    returnValue = param.MinValue;
                    break;
                case QueryParameterValue.Maximum:
                    returnValue = param.MaxValue;
                    break;
                default:
                    // A non-null result from QueryCallback becomes the answer and is synced into
                    // the element when the element is a DataObject; a null result falls back to
                    // the element's stored Value.
                    returnValue = QueryCallback(index);
                    if (returnValue != null)
                    {
                        DataObject dataObject = param as DataObject;
                        if (dataObject != null)
                        {
                            dataObject.InternalSyncOnDynamicQuery(returnValue);
                        }
                    }
                    else
                    {
                        returnValue = param.Value;
                    }
                    break;
            }
            return returnValue;
        }

        protected override Keysight.Ccl.Api.UI.Scpi.ScpiQuery OnCreateScpiQuery(Keysight.Ccl.Api.UI.Scpi.ScpiParameterArray parameterArray, CdfExtensions.SANumericSuffixDataElement numericSuffixDataElement)
        {
            // The query argument is optional and defaults to QueryParameterValue.Default, so a
            // bare query goes to the default branch of ScpiQuery.
            var queryEnumDataElement = new Ccl.Api.UI.EnumDataElement(QueryParameterValue.Default, true);
            var queryValueScpiParameter = new Ccl.Api.UI.Scpi.EnumParameter(queryEnumDataElement) { IsOptional = true };

            // The settings are listed as suffix then query argument, matching the parameter order
            // of ScpiQueryDelegate.
            var action = new Ccl.Api.UI.UIAdapters.QueryUIAction(new ScpiQueryDelegate(ScpiQuery),
                                                              parameterArray.DataElement,
                                                              new Ccl.Api.UI.IScpiSetting[] { numericSuffixDataElement, queryEnumDataElement });
            return new Ccl.Api.UI.Scpi.ScpiQuery(new Ccl.Api.UI.Scpi.ScpiParameter[] { queryValueScpiParameter }, action, new Ccl.Api.UI.Scpi.ScpiParameter[] { parameterArray });
        }

        /// <summary>
        /// This hides the base method, and the typed value is boxed before the lookup.
        /// </summary>
        public new int FindIndex(TVal val)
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

        public virtual TVal MinimumValue
        {
            get { return m_MinimumValue; }
            set
            {
                // The limit is written only when it changes, and then it overwrites MinValue on
                // every existing element, replacing any per-element minimum.
                if (m_MinimumValue.CompareTo(value) != 0)
                {
                    m_MinimumValue = value;
                    for (int i = 0; i < m_Data.Count; i++)
                    {
                        TParam parameter = (TParam)m_Data[i];
                        parameter.MinValue = value;
                    }
                }
            }
        }

        public virtual TVal MaximumValue
        {
            get { return m_MaximumValue; }
            set
            {
                // This works like MinimumValue: an actual change overwrites MaxValue on every
                // existing element.
                if (m_MaximumValue.CompareTo(value) != 0)
                {
                    m_MaximumValue = value;
                    for (int i = 0; i < m_Data.Count; i++)
                    {
                        TParam parameter = (TParam)m_Data[i];
                        parameter.MaxValue = value;
                    }
                }
            }
        }

        protected override void CloneValues(IParameterArray clone)
        {
            // Base values are copied first; the limits are copied only when the clone is a numeric
            // array of the same TVal.
            base.CloneValues(clone);
            if (clone is INumericParameterArray<TVal>)
            {
                INumericParameterArray<TVal> tclone =
                  clone as INumericParameterArray<TVal>;
                tclone.MaximumValue = MaximumValue;
                tclone.MinimumValue = MinimumValue;
            }
        }
    }
}
