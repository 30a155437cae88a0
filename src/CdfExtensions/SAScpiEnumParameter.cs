/*
 * Builds a SCPI enum parameter that accepts mnemonics ending in digits. For each such name, the
 * base Init receives a derived short form in its place, and the upper-case long form is then added
 * to the name table. ScpiMnemonicInfo derives these forms from a mnemonic's leading upper-case
 * letters and digits plus its trailing digits. Both constructors go through
 * InitNumericShortNameWorkaround; the first one generates values 0..n-1 over an IntDataElement.
 * The explicit IFormattable.ToString passes formatting on to the base.
 */
using System;
using Keysight.Ccl.Api.UI;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using Keysight.Ccl.Api.UI.Scpi;
using System.Text;

namespace Keysight.SA.Data.CdfExtensions
{
    /// <summary>
    /// Extends SAScpiEnumParameter to provide short forms and non-mnemonic forms of SCPI mnemonics
    /// </summary>
    public class SAScpiEnumParameter : Keysight.SA.Hooks.HookSAScpiEnumParameter, IFormattable
    {
        /// <summary>
        /// Implemented because using System.String constructor confuses constructors with int[] and bool as initialValue downstream.
        /// </summary>
        public SAScpiEnumParameter(IList enumNames) : base(new IntDataElement(0))
        {
            // Each name's value is its index: names {"Off", "On"} give values {0, 1}.
            int[] enumValues = new int[enumNames.Count];
            for (int i = 0; i < enumValues.Length; i++)
            {
                enumValues[i] = i;
            }

            // Passes false because the base here wraps an IntDataElement, not an EnumDataElement.
            InitNumericShortNameWorkaround(false, enumNames, enumValues);
        }

        /// <summary>
        /// Implemented because using System.String constructor confuses constructors with int[] and bool as initialValue downstream.
        /// </summary>
        public SAScpiEnumParameter(EnumDataElement dataElement, IList enumNames, IList enumValues) : base(dataElement)
        {
            InitNumericShortNameWorkaround(true, enumNames, enumValues);
        }

        private void InitNumericShortNameWorkaround(bool usingEnumDataElement, IList enumNames, IList enumValues)
        {
            List<ScpiMnemonicInfo> scpiMnemonicInfoList = new List<ScpiMnemonicInfo>();
            bool namesNeedConversion = false;

            // Names and values are paired by index, up to the shorter of the two lists.
            for (int n = Math.Min(enumNames.Count, enumValues.Count), i = 0; i < n; i++)
            {
                // Names that are not strings, or are empty, are skipped.
                string mnemonicName = enumNames[i] as string;
                if (!String.IsNullOrEmpty(mnemonicName))
                {
                    int enumValue = 0;
                    object value = enumValues[i];
                    if (value != null)
                    {
                        // Enum values become their integer value. Other IConvertible values go
                        // through Convert.ToInt32, which rounds to even (2.5 gives 2), and values
                        // of any other type are skipped by the continue.
                        if (value.GetType().IsEnum)
                        {
                            Enum valueEnum = value as Enum;
                            enumValue = Convert.ToInt32(valueEnum);
                        }
                        else if (value is Int32)
                        {
                            enumValue = (int)value;
                        }
                        else if (value is IConvertible)
                        {
                            enumValue = Convert.ToInt32(value as IConvertible);
                        }
                        else
                        {
                            continue;
                        }

                        ScpiMnemonicInfo mnemonicInfo = new ScpiMnemonicInfo(mnemonicName, enumValue);
                        
                        scpiMnemonicInfoList.Add(mnemonicInfo);

                        // One mnemonic ending in digits is enough to switch the whole set to the
                        // conversion path.
                        namesNeedConversion |= mnemonicInfo.LongFormEndsInNumeric;
                    }
                }
            }

            try
            {
                // Without conversion, base.Init receives the original lists unchanged, including
                // any entries skipped above.
                if (namesNeedConversion)
                {
                    List<string> shortOnlyEnumNameList = new List<string>();
                    List<int> shortOnlyEnumValues = new List<int>();
                    foreach (ScpiMnemonicInfo mnemonicInfo in scpiMnemonicInfoList)
                    {
                        // For example, "SWEep2" is registered as "SWE2", while a mnemonic without
                        // trailing digits is kept as written.
                        if (mnemonicInfo.LongFormEndsInNumeric)
                        {
                            shortOnlyEnumNameList.Add(mnemonicInfo.ShortForm);
                        }
                        else
                        {
                            shortOnlyEnumNameList.Add(mnemonicInfo.Mnemonic);
                        }
                        shortOnlyEnumValues.Add(mnemonicInfo.Value);
                    }

                    base.Init(usingEnumDataElement, shortOnlyEnumNameList, shortOnlyEnumValues);

                    foreach (ScpiMnemonicInfo mnemonicInfo in scpiMnemonicInfoList)
                    {
                        if (mnemonicInfo.LongFormEndsInNumeric)
                        {
                            // Previously done within HookSAScpiEnumParameter.Init, but we did it with the short versions,
                            // so now we need to do it with the original names as well.
                            if (!NamesToIntHashtable.ContainsKey(mnemonicInfo.LongForm))
                            {
                                // The check avoids a duplicate-key exception when a long form
                                // matches a name the base has already registered.
                                NamesToIntHashtable.Add(mnemonicInfo.LongForm, mnemonicInfo.Value);
                            }
                        }
                    }
                }
                else
                {
                    base.Init(usingEnumDataElement, enumNames, enumValues);
                }
            }
            catch (Exception ex)
            {
                // Failures are traced and passed on, so no partly initialized parameter is built.
                Trace.WriteLine(String.Format("{0} while applying short SCPI name workaround: {1}", ex.GetType().Name, ex.Message), GetType().Name);
                throw;
            }
        }

        /// <summary>
        /// Derives the long and short SCPI forms of one mnemonic and notes whether it ends in
        /// digits.
        /// </summary>
        private class ScpiMnemonicInfo
        {
            public ScpiMnemonicInfo(string mnemonic, int enumValue)
            {
                this.Mnemonic = mnemonic;
                this.LongForm = mnemonic.ToUpperInvariant();
                this.Value = enumValue;

                StringBuilder shortFormBuilder = new StringBuilder();
                StringBuilder longFormEndingNumericsBuilder = new StringBuilder();
                // Leading upper-case letters and digits form the short prefix; the first letter
                // outside that prefix ends the scan, while other characters such as '_' do not end
                // it.
                bool firstLetterScan = true;
                foreach (char letter in mnemonic)
                {
                    if (firstLetterScan)
                    {
                        if (Char.IsUpper(letter) || Char.IsDigit(letter))
                        {
                            shortFormBuilder.Append(letter);
                            continue;
                        }
                    }
                    if (Char.IsLetter(letter))
                    {
                        firstLetterScan = false;
                        // A letter after digits means those digits were not trailing, so they are
                        // discarded: "Pk1Hold" ends with no numeric tail.
                        if (longFormEndingNumericsBuilder.Length > 0)
                        {
                            longFormEndingNumericsBuilder.Clear();
                        }
                    }
                    else if (Char.IsDigit(letter))
                    {
                        longFormEndingNumericsBuilder.Append(letter);
                    }
                }

                // Tracing "SWEep2": the prefix is "SWE", the tail is "2", so ShortForm is "SWE2",
                // LongForm is "SWEEP2" and LongFormEndsInNumeric is true.
                this.ShortForm = shortFormBuilder.ToString() + longFormEndingNumericsBuilder.ToString();

                this.LongFormEndsInNumeric = longFormEndingNumericsBuilder.Length > 0;
            }

            public string LongForm { get; private set; }

            public bool LongFormEndsInNumeric { get; private set; }

            public string Mnemonic { get; private set; }

            public string ShortForm { get; private set; }

            public int Value { get; private set; }

            public override string ToString()
            {
                return String.Format("{0}: Long={1}, Short={2}, Value={3}, EndsInNum={4}", this.Mnemonic, this.LongForm, this.ShortForm, this.Value, this.LongFormEndsInNumeric);
            }
        }


        /// <summary>
        /// Returns the associated DataElement
        /// </summary>
        new public DataElement DataElement { get { return base.DataElement; } }

        #region IFormattable Members

        // Necessary to get VersionedCTRFParameterSubsystem to call the overload of SerializeValue that uses SCPI tokens
        string IFormattable.ToString( string format, IFormatProvider formatProvider)
        {
            // The explicit interface implementation sends IFormattable callers to the base's
            // format-aware ToString.
            return base.ToString( format, formatProvider);
        }

        #endregion


    }
}
