/*
 * Integer data element built on SADoubleDataElement. The inner element stores doubles, with
 * FixedAccuracy(0) and bounds of int.MinValue and int.MaxValue, and the typed properties convert
 * between int and double.
 */
using System;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Hooks;

namespace Keysight.SA.Data
{
    public class SAIntDataElement : SADoubleDataElement
    {
        public SAIntDataElement()
            : base(new FixedAccuracy(0), int.MinValue, int.MaxValue, new ParameterCache())
        {
        }



        protected override DoubleDataElement OnCreateInnerDoubleDataElement(double factoryDefaultValue, Accuracy accuracy, bool nanAllowed, NumericConstraint minConstraint, NumericConstraint maxConstraint, ParameterCache parameterCache)
        {
            // Checked on every build, so setting NanAllowed to true on this element throws from
            // the rebuild.
            if(nanAllowed)
            {
                throw new ArgumentException("NanAllowed cannot be set to true for an SAIntDataElement", "nanAllowed");
            }
            if (accuracy.FixedDigits > 0)
            {
                throw new ArgumentException("accuracy.FixedDigits must be <= 0 for an SAIntDataElement", "accuracy");
            }

            // The cast requires the accuracy to be a FixedAccuracy; the NaN flag is not passed to
            // this constructor.
            return new DoubleDataElement(factoryDefaultValue, (FixedAccuracy)accuracy, minConstraint, maxConstraint);
        }



        #region --- Properties: Visible ---
        //---------------------------------------------------------------------------

        protected override object FactoryDefaultValueAsObject
        {
            get { return FactoryDefaultValue; }
            set { FactoryDefaultValue = Convert.ToInt32(value); }
        }

        public int FactoryDefaultValue
        {
            // The getter truncates, so a stored default of 2.7 reads as 2, while Value below
            // rounds through Convert.ToInt32.
            get { return (int)(double)HookSADataElement.GetFactoryDefaultValue(InnerDataElement); }
            set { HookSADataElement.SetFactoryDefaultValue(InnerDataElement, (double)value); }
        }

        protected override object ValueAsObject
        {
            get { return Value; }
            set { Value = Convert.ToInt32(value); }
        }

        public int Value
        {
            // Convert.ToInt32 rounds to the nearest integer and sends halves to the even one, so
            // 2.5 reads as 2 and 3.5 as 4.
            get { return Convert.ToInt32(HookGetUnlockedValue(InnerDataElement)); }
            set { HookSetValue(InnerDataElement, (double)value); }
        }

        protected override object ValueLockedAsObject
        {
            get { return ValueLocked; }
        }

        public int ValueLocked
        {
            get { return Convert.ToInt32(HookGetValue(InnerDataElement)); }
        }

        #endregion // --- Properties: Visible ---
    }
}
