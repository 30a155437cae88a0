using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.SA.Data;

namespace Keysight.SA.Hooks
{
    /// <summary>
    /// Bridge from the SA adapters to the framework's numeric adapters, which format, parse and
    /// step the values of data elements.
    /// </summary>
    public abstract class HookSASimpleUIAdapter
    {
        /// <summary>
        /// Writes the formatted value as raw UTF-16 characters, with no length prefix.
        /// </summary>
        protected static void HookWriteValue(object innerUIAdapter, BinaryWriter writer, object value)
        {
            string text = ((NumericUIAdapter)innerUIAdapter).Format(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            writer.Write(text.ToCharArray());
            writer.Flush();
        }

        /// <summary>
        /// Parses the text in the adapter's units and sets the element's value through its constraints.
        /// </summary>
        protected static void HookParseAndSetValue(SADataElement dataElement, string text, object innerUIAdapter)
        {
            dataElement.Value = ((NumericUIAdapter)innerUIAdapter).Parse(text);
        }

        protected static object HookCreateNumericUIAdapter(DoubleDataElement element, string format, CultureInfo culture)
        {
            return new NumericUIAdapter(element, format, culture);
        }

        protected static object HookCreateNumericUIAdapter(QuantityDataElement element, EnumDataElement unitElement,
            IDictionary<Enum, string> formatPerUnit, CultureInfo culture)
        {
            return new QuantityUIAdapter(element, unitElement, formatPerUnit, culture);
        }

        /// <summary>
        /// Moves the value by count steps of the element's step provider; without a provider the
        /// value stays.
        /// </summary>
        protected static void HookStep(SADoubleDataElement element, object innerUIAdapter, int count)
        {
            var stepProvider = (INumericStepProvider<double>)element.StepProvider;
            if (stepProvider != null)
            {
                element.Value = stepProvider.GetNextValue(element.Value, count);
            }
        }

        protected static Enum HookGetUnit(object innerUIAdapter)
        {
            return ((QuantityUIAdapter)innerUIAdapter).Unit;
        }
    }
}
