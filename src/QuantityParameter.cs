/*
 * Makes the numeric parameter unitized: values live in an SAQuantityDataElement, the formatting
 * adapter is an SAQuantityUIAdapter holding the display unit as an enum member, and SCPI access
 * goes through a quantity SCPI parameter. Format strings carry the unit as its GUI name after the
 * closing brace. GetFormattingUnit produces that name, and the string SetFormattingUnit maps it
 * back to a member of the current unit's enum type. Unit changes on the formatting adapter are
 * raised as FormattedValueChanged.
 */
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Hooks;
using System;

namespace Keysight.SA.Data
{
    /// <summary>
    /// 
    /// </summary>
    /// <remarks>This class is quantified/unitized while other classes aren't.</remarks>
    public abstract class QuantityParameter : DoubleParameter, IQuantityParameter
    {

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dataElement"></param>
        /// <param name="initialFormat"></param>
        /// <param name="initialFormatUnit"></param>
        protected QuantityParameter(SAQuantityDataElement dataElement, string initialFormat, Enum initialFormatUnit)
            : base(dataElement, initialFormat)
        {
            // Set before subscribing, so the initial unit raises no FormattedValueChanged through
            // this handler; it also fixes the enum type that the string SetFormattingUnit later
            // searches.
            FormattingUIAdapter.Unit = initialFormatUnit;
            FormattingUIAdapter.UnitChanged += UnitChangedEventHandler;
        }


        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override ScpiParameter OnCreateScpiParameter()
        {
            return new Keysight.Ccl.Api.UI.Scpi.QuantityParameter((IScpiQuantity<double>)DataElement.InnerDataElement)
                                    {
                                        DefaultEnabled = true,
                                    };
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override SANumericUIAdapter OnCreateUIAdapter()
        {
            // Returning a quantity adapter makes FormatValue copy the external unit element, and
            // lets the string SetFormattingUnit cast the temporary adapter.
            var uiAdapter = new SAQuantityUIAdapter(this.DataElement);
            uiAdapter.SuppressUnitDisplayChanged += OnUiAdapterSuppressUnitDisplayValueChanged;
            return uiAdapter;
        }



        /// <summary>
        /// 
        /// </summary>
        /// <remarks>We need to use a dynamic query when communicating with firmware because the
        /// acceptable range of values may depend on firmware.</remarks>
        public new SAQuantityDataElement DataElement
        {
            get { return (SAQuantityDataElement)base.DataElement; }
        }

        #region Formatting

        /// <summary>
        /// 
        /// </summary>
        /// <param name="uiAdapter"></param>
        /// <param name="unit"></param>
        protected virtual void SetFormattingUnit(SAQuantityUIAdapter uiAdapter, Enum unit)
        {
            uiAdapter.Unit = unit;
        }

        /// <summary>
        /// Called to retrieve the unit from the uialdapter.  Override for
        /// quantities
        /// </summary>
        /// <param name="uiAdapter"></param>
        /// <returns></returns>
        protected override string GetFormattingUnit(SANumericUIAdapter uiAdapter)
        {
            // The GUI name is the text used both after the brace in FormatString and in the lookup
            // of the string SetFormattingUnit, which keeps the two consistent.
            return
               SANumericUIAdapter.GetGuiName(((SAQuantityUIAdapter)uiAdapter).Unit);
        }

        /// <summary>
        /// Sets the new unit into the SANumericUIAdapter
        /// </summary>
        /// <param name="uiAdapter"></param>
        /// <param name="unit"></param>
        protected override void SetFormattingUnit(SANumericUIAdapter uiAdapter, string unit)
        {
            // Quantities always need a unit, so calling FormatValue with "{0:A5}" and nothing
            // after the brace fails here with ArgumentException.
            if (unit == String.Empty)
                throw new ArgumentException("This parameter requires a unit in the format string.");

            Enum matchingUnit = null;
            // The candidates are all members of the current unit's enum type, so the unit can only
            // switch within that type.
            var unitEnumType = ((SAQuantityUIAdapter)uiAdapter).Unit.GetType();
            foreach (Enum enumValue in Enum.GetValues(unitEnumType))
            {
                string enumValueString = SANumericUIAdapter.GetGuiName(enumValue);
                // An exact, case-sensitive match against each member's GUI name; the first
                // matching member in enum order is taken.
                if (enumValueString == unit)
                {
                    matchingUnit = enumValue;
                    break;
                }
            }

            if (matchingUnit == null)
                throw new ArgumentException("This parameter does not support the specified units.");

            // Goes through the virtual typed overload, so subclasses can intercept the chosen enum
            // value.
            SetFormattingUnit((SAQuantityUIAdapter)uiAdapter, matchingUnit);
        }

        private void UnitChangedEventHandler(object sender, EventArgs e)
        {
            OnFormattedValueChanged(e);
        }

        /// <summary>
        /// 
        /// </summary>
        public new SAQuantityUIAdapter FormattingUIAdapter
        {
            get
            {
                return (SAQuantityUIAdapter)base.FormattingUIAdapter;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public new SAQuantityUIAdapter ParsingUIAdapter
        {
            get
            {
                return (SAQuantityUIAdapter)base.ParsingUIAdapter;
            }
        }

        /// <summary>
        /// The explicit interface members hand out the same adapters typed as SANumericUIAdapter,
        /// next to the SAQuantityUIAdapter-typed properties above.
        /// </summary>
        SANumericUIAdapter IFormatAdapter<SANumericUIAdapter>.FormattingUIAdapter
        {
            get
            {
                return base.FormattingUIAdapter;
            }
        }

        SANumericUIAdapter IFormatAdapter<SANumericUIAdapter>.ParsingUIAdapter
        {
            get
            {
                return base.ParsingUIAdapter;
            }
        }

        #endregion
    }
}
