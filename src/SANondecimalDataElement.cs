using NondecimalDataElement = Keysight.Ccl.Api.UI.NondecimalDataElement;
using NondecimalValue = Keysight.Ccl.Api.UI.NondecimalValue;
using IScpiNondecimalValue = Keysight.Ccl.Api.UI.IScpiNondecimalValue;
using DataElement = Keysight.Ccl.Api.UI.DataElement;
using Keysight.Ccl.Api.UI;
namespace Keysight.SA.Data {
    /// <summary>
    /// Data element that can wrap any ValueType value (INT32, INT64, byte, etc). 
    /// </summary>
    public class SANondecimalDataElement : SAListDataElement {

        /// <summary>
        /// Constructor.
        /// </summary>
        public SANondecimalDataElement() : base(new NondecimalValue((System.ValueType)(ulong)0), new ParameterCache()) {
        }

        /// <summary>
        /// Creates the core NondecimalDataElement.
        /// </summary>
        protected override DataElement OnCreateInnerListDataElement(ListValue factoryDefaultValue, ParameterCache parameterCache) {
            // Ignores the parameter cache, so no state such as MaxLength is copied on recreation.
            return new NondecimalDataElement((IScpiNondecimalValue)(NondecimalValue)factoryDefaultValue);
        }


        /// <summary>
        /// Gets the inner list data element.
        /// </summary>
        public new NondecimalDataElement InnerDataElement {
            get {
                return (NondecimalDataElement)BaseInnerDataElement;
            }
        }
    }
}
