/*
 * Parses one SCPI list-power argument into a series of entries. The entries are packed into
 * doubles and added to the parameter's ListDataElement through the current transaction. Each entry
 * field is read by its own sub-parameter, built in the constructor over a private data element,
 * and DoParseParameter reads those fields in a fixed order for every entry. Entries repeat until
 * the trigger-level parse sets its end flag, up to a limit of 200. The nested container packs each
 * entry into ten doubles and unpacks them again, so both sides must use the same slot order. Two
 * private unit enums supply the dBm and second units.
 */
using System;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.SA.Hooks;
using System.Resources;
using System.Collections;

namespace Keysight.SA.Data.CdfExtensions
{
    using EnumParameter = Keysight.Ccl.Api.UI.Scpi.EnumParameter;
    using QuantityParameter = Keysight.Ccl.Api.UI.Scpi.QuantityParameter;
    /// <summary>
    /// The parameter's own value is the ListDataElement given to the base; the other data elements
    /// are only passed with their sub-parameters into each single-field parse.
    /// </summary>
    public class ListPowerParameter : HookListPowerParameter
    {
        #region CDF Extension code

        #region Private config Members

        // 0
        private FrequencyDataElement _AnalyzerFrequencyDataElement = new FrequencyDataElement(0.0, new RelativeAccuracy(10));
        /// <summary>
        /// Each sub-parameter field stays null until the constructor wraps the matching data
        /// element initialized just above it.
        /// </summary>
        private QuantityParameter _AnalyzerFrequencyParameter;
        // 1
        private FixedUnitDataElement _ReferenceLevelDataElement = new FixedUnitDataElement(0.0,
                    typeof(DecibelMilliwattUnit), new RelativeAccuracy(10));
        private QuantityParameter _ReferenceLevelParameter;
        // 2
        private DecibelDataElement _ReferenceAttenuationDataElement = new DecibelDataElement(0.0);
        private QuantityParameter _ReferenceAttenuationParameter;
        // 3: boolean value is stored in the ElectronicAttenuation value
        // 4
        private DecibelDataElement _ElectronicAttenuationDataElement = new DecibelDataElement(0.0);
        /// <summary>
        /// Declared as the project's QuantityOffParameter rather than QuantityParameter;
        /// DoParseParameter treats a NaN result from it as electronic attenuation switched off.
        /// </summary>
        private QuantityOffParameter _ElectronicAttenuationParameter;
        // 5
        private EnumDataElement _FilterTypeDataElement = new EnumDataElement(FilterType.Off, true);
        /// <summary>
        /// Filter type starts at FilterType.Off; the parsed value is cast to FilterType and later
        /// packed as its integer value.
        /// </summary>
        private EnumParameter _FilterTypeParameter;
        // 6
        private FrequencyDataElement _RbwDataElement = new FrequencyDataElement(0.0, new RelativeAccuracy(10));
        private QuantityParameter _RbwParameter;
        // 7
        private FrequencyDataElement _VbwDataElement = new FrequencyDataElement(0.0, new RelativeAccuracy(10));
        private QuantityParameter _VbwParameter;
        // 8
        private FixedUnitDataElement _MeasurementTimeDataElement = new FixedUnitDataElement(0.0,
                    typeof(SecondUnit), new RelativeAccuracy(10));
        private QuantityParameter _MeasurementTimeParameter;
        // 9
        private IntDataElement _TriggerLevelDataElement = new IntDataElement(0);
        /// <summary>
        /// Trigger level is an integer element and is the last field read for each entry.
        /// </summary>
        private DecimalNumericParameter<int> _TriggerLevelParameter;

        #endregion

        /// <summary>
        /// The list starts empty (zero doubles, so zero entries); parsed entries reach the
        /// transaction only through TransactionAddValue in DoParseParameter.
        /// </summary>
        public ListPowerParameter() : base(new ListDataElement(new ListValue(new double[0])))
        {
            // Every sub-parameter wraps a data element created by a field initializer; C# runs
            // those initializers before the constructor body, so the elements already exist here.
            _AnalyzerFrequencyParameter = new QuantityParameter(_AnalyzerFrequencyDataElement);
            _ReferenceLevelParameter = new QuantityParameter(_ReferenceLevelDataElement);
            _ReferenceAttenuationParameter = new QuantityParameter(_ReferenceAttenuationDataElement);
            _ElectronicAttenuationParameter = new QuantityOffParameter(_ElectronicAttenuationDataElement);
            _FilterTypeParameter = new EnumParameter(_FilterTypeDataElement);
            _RbwParameter = new QuantityParameter(_RbwDataElement);
            _VbwParameter = new QuantityParameter(_VbwDataElement);
            _MeasurementTimeParameter = new QuantityParameter(_MeasurementTimeDataElement);
            _TriggerLevelParameter = new DecimalNumericParameter<int>(_TriggerLevelDataElement);
        }

        #region Public properties
        public FrequencyDataElement AnalyzerFrequencyDataElement
        {
            get
            {
                return _AnalyzerFrequencyDataElement;
            }
        }

        public QuantityParameter AnalyzerFrequencyParameter
        {
            get
            {
                return _AnalyzerFrequencyParameter;
            }
        }

        public DecibelDataElement ElectronicAttenuationDataElement
        {
            get
            {
                return _ElectronicAttenuationDataElement;
            }
        }

        public QuantityOffParameter ElectronicAttenuationParameter
        {
            get
            {
                return _ElectronicAttenuationParameter;
            }
        }

        /// <summary>
        /// Returns the associated ListDataElement of the ListPowerParameter
        /// </summary>
        /// <value>The data element associated with the parameter.</value>
        public new ListDataElement DataElement
        {
            // The cast holds because the constructor passes a ListDataElement to the base.
            get { return (ListDataElement)base.DataElement; }
        }

        public EnumDataElement FilterTypeDataElement
        {
            get
            {
                return _FilterTypeDataElement;
            }
        }

        public EnumParameter FilterTypeParameter
        {
            get
            {
                return _FilterTypeParameter;
            }
        }

        public override bool DoIsValidFirstChar(char firstCharacter)
        {
            // Whether an argument may start with firstCharacter is decided by the hook against the
            // analyzer frequency parameter, which is the first field of every entry.
            return HookIsValidFirstChar(_AnalyzerFrequencyParameter, firstCharacter);
        }

        public FixedUnitDataElement MeasurementTimeDataElement
        {
            get
            {
                return _MeasurementTimeDataElement;
            }
        }

        public QuantityParameter MeasurementTimeParameter
        {
            get
            {
                return _MeasurementTimeParameter;
            }
        }

        /// <summary>
        /// Reads entries one after another, each as nine fields in a fixed order, and collects them
        /// in a list. It then adds one packed container for the whole list to the transaction.
        /// Reaching a 201st entry throws before anything is added.
        /// </summary>
        public override void DoParseParameter(object reader, object transaction)
        {
            // Parse a single instance of ListPowerEntry
            ArrayList listPowerEntries = new ArrayList();
            // Counts entries begun, including the one about to be parsed.
            int entryCount = 0;

            ParseParameterInfo parseInfo;

            do
            {
                entryCount++;

                // Check for errors
                if (entryCount > 200)
                {
                    // The count rises before this check, so 200 entries parse normally; when the
                    // loop continues after entry 200, entryCount becomes 201 and TooMuchData is
                    // thrown.
                    throw new InstrumentException(ScpiStatusNumber.TooMuchData, Resources.AsIs,
                        "The number of entries cannot exceed 200");
                }


                // Parse all parameters into a new ListPowerEntry
                ListPowerEntry newEntry;

                // 0
                parseInfo = base.ParseParameter(reader, this.AnalyzerFrequencyParameter,
                    this.AnalyzerFrequencyDataElement, false, transaction);
                // These unboxing casts need ParsedParameter to box exactly that type: double for
                // quantities, FilterType for the enum, int for trigger level. Any other boxed type
                // throws InvalidCastException.
                newEntry.AnalyzerFrequency = (double)parseInfo.ParsedParameter;

                // 1
                parseInfo = base.ParseParameter(reader, this.ReferenceLevelParameter,
                    this.ReferenceLevelDataElement, false, transaction);
                newEntry.ReferenceLevel = (double)parseInfo.ParsedParameter;

                // 2
                parseInfo = base.ParseParameter(reader, this.ReferenceAttenuationParameter,
                    this.ReferenceAttenuationDataElement,
                    false, transaction);
                newEntry.ReferenceAttenuation = (double)parseInfo.ParsedParameter;


                // 3
                parseInfo = base.ParseParameter(reader, this.ElectronicAttenuationParameter,
                    this.ElectronicAttenuationDataElement, false, transaction);
                // The off-capable parameter yields a double, and NaN marks the disabled state.
                Double parsedElectronicAttenuation = (double)parseInfo.ParsedParameter;
                if (Double.IsNaN(parsedElectronicAttenuation))
                {
                    newEntry.ElectronicAttenuationEnabled = false;
                    // A disabled entry stores 0 so the packed list still holds a number; the flag
                    // at packed offset 3 tells it apart from a real 0 dB setting.
                    newEntry.ElectronicAttenuation = 0;
                }
                else
                {
                    newEntry.ElectronicAttenuationEnabled = true;
                    newEntry.ElectronicAttenuation = parsedElectronicAttenuation;
                }

                // 4
                parseInfo = base.ParseParameter(reader, this.FilterTypeParameter,
                    this.FilterTypeDataElement, false, transaction);
                newEntry.FilterType = (FilterType)parseInfo.ParsedParameter;

                // 5
                parseInfo = base.ParseParameter(reader, this.RbwParameter,
                    this.RbwDataElement, false, transaction);
                newEntry.Rbw = (double)parseInfo.ParsedParameter;

                // 6
                parseInfo = base.ParseParameter(reader, this.VbwParameter,
                    this.VbwDataElement, false, transaction);
                newEntry.Vbw = (double)parseInfo.ParsedParameter;

                // 7
                parseInfo = base.ParseParameter(reader, this.MeasurementTimeParameter,
                    this.MeasurementTimeDataElement, false, transaction);
                newEntry.MeasurementTime = (double)parseInfo.ParsedParameter;

                // 8
                parseInfo = base.ParseParameter(reader, this.TriggerLevelParameter,
                    this.TriggerLevelDataElement, true, transaction);
                // Only this last field is parsed with true as the fourth argument, and its
                // parseInfo alone drives the loop condition.
                newEntry.TriggerLevel = (int)parseInfo.ParsedParameter;


                // Entries are collected untyped; ToArray(typeof(ListPowerEntry)) below turns them
                // back into a typed array.
                listPowerEntries.Add(newEntry);
            } while (parseInfo.PmusPmt == false);

            ListPowerEntry[] listPowerEntriesArray = (ListPowerEntry[])listPowerEntries.ToArray(typeof(ListPowerEntry));

            // Assign the ListDataElement to the DataElementArray
            base.TransactionAddValue(transaction,
                this.DataElement, new CdfExtensions.ListPowerParameter.ListPowerEntriesContainer(listPowerEntriesArray));
        }

        public FrequencyDataElement RbwDataElement
        {
            get
            {
                return _RbwDataElement;
            }
        }

        public QuantityParameter RbwParameter
        {
            get
            {
                return _RbwParameter;
            }
        }

        public DecibelDataElement ReferenceAttenuationDataElement
        {
            get
            {
                return _ReferenceAttenuationDataElement;
            }
        }

        public QuantityParameter ReferenceAttenuationParameter
        {
            get
            {
                return _ReferenceAttenuationParameter;
            }
        }

        public FixedUnitDataElement ReferenceLevelDataElement
        {
            get
            {
                return _ReferenceLevelDataElement;
            }
        }

        public QuantityParameter ReferenceLevelParameter
        {
            get
            {
                return _ReferenceLevelParameter;
            }
        }

        public IntDataElement TriggerLevelDataElement
        {
            get
            {
                return _TriggerLevelDataElement;
            }
        }

        public DecimalNumericParameter<int> TriggerLevelParameter
        {
            get
            {
                return _TriggerLevelParameter;
            }
        }

        public FrequencyDataElement VbwDataElement
        {
            get
            {
                return _VbwDataElement;
            }
        }

        public QuantityParameter VbwParameter
        {
            get
            {
                return _VbwParameter;
            }
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// A ListValue whose doubles hold the entries, ten per entry, in parse order except that
        /// the enable flag takes offset 3 and the later fields shift by one.
        /// </summary>
        public class ListPowerEntriesContainer : ListValue
        {
            private static double[] ConvertToDoubles(ListPowerEntry[] listPowerEntries)
            {
                // Ten slots per entry: for example, three entries give 30 doubles, and entry 2's
                // RBW sits at 2*10+6 = 26.
                double[] entriesArray = new double[listPowerEntries.Length * 10];

                for (int i = 0; i < listPowerEntries.Length; i++)
                {
                    entriesArray[i * 10 + 0] = listPowerEntries[i].AnalyzerFrequency;
                    entriesArray[i * 10 + 1] = listPowerEntries[i].ReferenceLevel;
                    entriesArray[i * 10 + 2] = listPowerEntries[i].ReferenceAttenuation;
                    // The enable flag is written as exactly 1 or 0.
                    entriesArray[i * 10 + 3] = listPowerEntries[i].ElectronicAttenuationEnabled ? 1 : 0;
                    entriesArray[i * 10 + 4] = listPowerEntries[i].ElectronicAttenuation;
                    entriesArray[i * 10 + 5] = (int)listPowerEntries[i].FilterType;
                    entriesArray[i * 10 + 6] = listPowerEntries[i].Rbw;
                    entriesArray[i * 10 + 7] = listPowerEntries[i].Vbw;
                    entriesArray[i * 10 + 8] = listPowerEntries[i].MeasurementTime;
                    entriesArray[i * 10 + 9] = listPowerEntries[i].TriggerLevel;
                }

                return entriesArray;
            }

            private static ListPowerEntry[] ConvertFromDoubles(double[] doubles)
            {
                // Integer division drops a partial tail: 25 doubles yield 2 entries and the last 5
                // are ignored, while an empty array yields no entries.
                ListPowerEntry[] entriesArray = new ListPowerEntry[doubles.Length / 10];

                for (int i = 0; i < entriesArray.Length; i++)
                {
                    entriesArray[i].AnalyzerFrequency = doubles[i * 10 + 0];
                    entriesArray[i].ReferenceLevel = doubles[i * 10 + 1];
                    entriesArray[i].ReferenceAttenuation = doubles[i * 10 + 2];

                    // Only a stored value of exactly 1 counts as enabled; 0 or any other value
                    // reads as disabled.
                    if (doubles[i * 10 + 3] == 1)
                    {
                        entriesArray[i].ElectronicAttenuationEnabled = true;
                    }
                    else
                    {
                        entriesArray[i].ElectronicAttenuationEnabled = false;
                    }

                    entriesArray[i].ElectronicAttenuation = doubles[i * 10 + 4];
                    // The stored value is truncated toward zero before the FilterType cast;
                    // integers written by ConvertToDoubles round-trip unchanged.
                    entriesArray[i].FilterType = (FilterType)(int)doubles[i * 10 + 5];
                    entriesArray[i].Rbw = doubles[i * 10 + 6];
                    entriesArray[i].Vbw = doubles[i * 10 + 7];
                    entriesArray[i].MeasurementTime = doubles[i * 10 + 8];
                    // Trigger level is truncated back to int; values that came from an int
                    // round-trip exactly.
                    entriesArray[i].TriggerLevel = (int)doubles[i * 10 + 9];
                }

                return entriesArray;
            }

            /// <summary>
            /// The entries are packed before the base ListValue is built, so the container only
            /// ever holds doubles.
            /// </summary>
            public ListPowerEntriesContainer(ListPowerEntry[] listPowerEntries) : base(ConvertToDoubles(listPowerEntries))
            {
            }

            public ListPowerEntry[] ToListPowerEntries()
            {
                // The cast assumes the list holds doubles, as written by ConvertToDoubles.
                double[] doublesArray = (double[])this.ToArray();
                // Decodes the stored doubles into a new entry array through ConvertFromDoubles.
                return ConvertFromDoubles(doublesArray);
            }
        }

        #endregion Nested Types
        #endregion CDF Extensions code

        #region Capabilities file units

        #region Private Unit Class

        /// <summary>
        /// Unit list named by typeof in the reference-level data element: dBm, with no prefix
        /// allowed.
        /// </summary>
        [UnitList]
        private enum DecibelMilliwattUnit
        {
            [GuiName("dBm")]
            [ScpiName("DBMw")]
            [PrefixNotAllowed()]
            DecibelMilliwatt,
        }


        /// <summary>
        /// Unit list named by typeof in the measurement-time data element: seconds.
        /// </summary>
        [UnitList]
        private enum SecondUnit
        {
            [GuiName("s")]
            [ScpiName("S")]
            Second,
        }

        #endregion // Private Unit Class

        #endregion Capabilities file units
    }
}
