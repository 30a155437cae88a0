using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.SA.Hooks;

namespace Keysight.SA.Data
{
    /// <summary>
    /// Relative amplitude of a signal, such as a marker relative to reference
    /// level, or the fundamental to the second harmonic.  Used for tasks like
    /// periodic disturbance and spectrum emission mask.
    /// </summary>
    public class RelativeAmplitudeParameter : QuantityParameter, IRelativeAmplitudeParameter
    {
        /// <summary>
        /// 
        /// </summary>
        public RelativeAmplitudeParameter()
            : base(new SAFixedUnitDataElement(typeof(RelativeAmplitudeUnit)), "A5", RelativeAmplitudeUnit.Decibel)
        {
        }


        /// <summary>
        /// 
        /// </summary>
        public new SAFixedUnitDataElement DataElement
        {
            get
            {
                return (SAFixedUnitDataElement)base.DataElement;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parseString"></param>
        public override void Parse(string parseString)
        {
            // Text is parsed by the adapter, which handles relative-amplitude units, instead of
            // the base class's SI-prefix parser.
            ParsingUIAdapter.ParseAndSetValue(parseString);
        }

        /// <summary>
        /// WORKAROUND - use the unit (numeric) adapter
        /// </summary>
        SANumericUIAdapter IFormatAdapter<SANumericUIAdapter>.FormattingUIAdapter
        {
            get
            {
                // Goes through the base-class view so the interface returns the numeric adapter.
                return ((NumericParameter<SANumericUIAdapter>)this).FormattingUIAdapter;
            }
        }
        /// <summary>
        /// WORKAROUND - use the unit (numeric) adapter
        /// </summary>
        SANumericUIAdapter IFormatAdapter<SANumericUIAdapter>.ParsingUIAdapter
        {
            get
            {
                return ((NumericParameter<SANumericUIAdapter>)this).ParsingUIAdapter;
            }
        }
    }
}
