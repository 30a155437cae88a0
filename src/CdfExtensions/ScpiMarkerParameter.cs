using System;
using System.Collections;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.SA.Hooks;

namespace Keysight.SA.Data.CdfExtensions
{
	using QuantityParameter = Keysight.Ccl.Api.UI.Scpi.QuantityParameter;
	/// <summary>
	/// Holds one quantity parameter per enum key and sends every call to the one selected by
	/// CurrentKey.
	/// </summary>
	public class ScpiMarkerParameter : HookQuantityParameter
	{
        /// <summary>
        /// Which type of data is being worked with, since the encapsulated datatype must be defined from the start.
        /// Also allows easy access to the correct quantity.  The string is the unitless version of the mnemonic in
        /// the capabilities file, for example MARKER.RESULT.X
        /// </summary>
        private IDictionary m_quantityParameters;

        /// <summary>
        /// Always a key of m_quantityParameters: the constructor and the CurrentKey setter both
        /// check this.
        /// </summary>
        private Enum m_currentKey;

        /// <summary>
        /// This is the underlieing datatype used throughout this type.  Whereever the underlieing data type
        /// would have been needed, this type is used.  In theory, all operations performed would be the
        /// same using any of the units used in this type
        /// </summary>
        private enum UnitlessUnit
        {
            /// <summary>
            /// An empty SCPI unit name gives the base element no unit suffix.
            /// </summary>
            [ScpiName("")]
            None
        };

		public ScpiMarkerParameter(IDictionary quantityDataElements, Enum initialKey) : 
			base(new FixedUnitDataElement(0.0, typeof(UnitlessUnit), new RelativeAccuracy( 1)))
		{
            // An empty dictionary is rejected before any key is checked.
            if (quantityDataElements.Count == 0)
            {
                throw new ArgumentException("Dictionary must have at least 1 entry.", "quantityDataElements");
            }

            // Initialize Quantity Parameters of dictionary
            m_quantityParameters = new Hashtable();

            // For each entry in the dictionary passed in, create a new quantity parameter
            foreach (object key in quantityDataElements.Keys)
            {
                Type enumType = key.GetType();
                if(!enumType.IsEnum)
                {
                    throw new ArgumentException("All keys in dictionary must be enums.", "quantityDataElements");
                }
                {
                    object myValue = quantityDataElements[key];
                    if(!(myValue is QuantityDataElement))
                    {
                        throw new ArgumentException("All values in dictionary must be QuantityDataElement's.", "quantityDataElements");
                    }

                    bool keyIsDefined = true;
                    try
                    {
                        // IsDefined throws ArgumentException when the key is of a different enum
                        // type than initialKey; that is treated as undefined.
                        keyIsDefined = Enum.IsDefined(initialKey.GetType(), key);
                    }
                    catch (ArgumentException)
                    {
                        keyIsDefined = false;
                    }

                    if (!keyIsDefined)
                    {
                        throw new ArgumentException("All keys in dictionary must be of the same enum type as initialKey.");
                    }

                    QuantityDataElement dataElement = quantityDataElements[key] as QuantityDataElement;
                    QuantityParameter newParam = new QuantityParameter(dataElement);
                    // The Hashtable lookups work on boxed enum equality, so later lookups need the
                    // same enum type.
                    m_quantityParameters.Add(key, newParam);
                }
            }

            // The key must be present in the dictionary, not merely defined in the enum.
            if (!m_quantityParameters.Contains(initialKey))
            {
                throw new ArgumentException("Initial key does not exist in dictionary.", "initialKey");
            }

            // Also, set the initial given key as the current key
            m_currentKey = initialKey;
		}
        #region Basic Contact methods

        /// <summary>
        /// Every override and property below goes to whichever quantity is current, so their
        /// results change when CurrentKey changes.
        /// </summary>
        public override QuantityParameter CurrentQuantityParameter
        {
            get
            {
                return (QuantityParameter)m_quantityParameters[m_currentKey];
            }
        }


        /// <summary>
        /// The enumeration-key of the quantity of which you wish to access in this parameter.
        /// </summary>
        public Enum CurrentKey
        {
            get
            {
                return m_currentKey;
            }
            set
            {
                // A key that is not found leaves the current key unchanged and throws.
                if (!m_quantityParameters.Contains(value))
                {
                    throw new ArgumentException(value.ToString()  + " not a valid key.", "value");
                }

                m_currentKey = value;
            }
        }

        public override double SADataQueryCalled(QueryParameterValue queryParameterValue)
        {
            return HookQueryCalled(this.CurrentQuantityParameter, queryParameterValue);
        }


        public bool PositiveInfinityEnabled
        {
            get
            {
                return CurrentQuantityParameter.PositiveInfinityEnabled;
            }

            // Sets the flag only on the current quantity; the other quantities keep their own
            // values.
            set
            {
                CurrentQuantityParameter.PositiveInfinityEnabled = value;
            }
        }



        public bool NegativeInfinityEnabled
        {
            get
            {
                return CurrentQuantityParameter.NegativeInfinityEnabled;
            }

            set
            {
                CurrentQuantityParameter.NegativeInfinityEnabled = value;
            }
        }


        public bool DefaultEnabled
        {
            get
            {
                return CurrentQuantityParameter.DefaultEnabled;
            }

            set
            {
                CurrentQuantityParameter.DefaultEnabled = value;
            }
        }

        #endregion Basic Contact methods
    }
}
