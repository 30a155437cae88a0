/*
 * Serves as the base for adapters that wrap an SA data element around an inner CCL UI adapter
 * built by the subclass. The constructor and CreateInnerUIAdapter both pass a ParameterCache to
 * OnCreateInnerUIAdapter and keep the result, and a change of the element's inner data element
 * rebuilds it the same way. Reading FormattedValue writes the value through the inner adapter into
 * a Unicode byte stream, decodes it and passes it to PostProcessFormattedValue. Setting it parses
 * through the same adapter.
 */
using System;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Text;

using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.UIAdapters;

using Keysight.SA.Hooks;

namespace Keysight.SA.Data
{
    public abstract class SASimpleUIAdapter : HookSASimpleUIAdapter
    {
        protected abstract object OnCreateInnerUIAdapter(DataElement dataElement, ParameterCache parameterCache);

        /// <summary>
        /// Calls the abstract OnCreateInnerUIAdapter before the subclass constructor body runs, so
        /// overrides can rely only on field initializers and cache entries. IsFirstCreation marks
        /// this first build.
        /// </summary>
        protected SASimpleUIAdapter(SADataElement initialDataElement, ParameterCache parameterCache)
        {
            _DataElement = initialDataElement;
            _DataElement.InnerDataElementChanged += InnerDataElementChangedEventHandler;

            parameterCache.IsFirstCreation = true;
            parameterCache.Add("DataElement", initialDataElement);

            _InnerUIAdapter = OnCreateInnerUIAdapter(initialDataElement.InnerDataElement, parameterCache);
        }

        protected void CreateInnerUIAdapter(ParameterCache parameterCache)
        {
            // Throws when the cache yields no data element. Otherwise the stored inner adapter is
            // replaced only if OnCreateInnerUIAdapter returns without throwing.
            var dataElement = (SADataElement)parameterCache.Extract(this, "DataElement");
            if (dataElement == null)
                throw new ArgumentNullException("The UIAdapter must be bound to a data element.");
            _InnerUIAdapter = OnCreateInnerUIAdapter(dataElement.InnerDataElement, parameterCache);
        }

        public SADataElement DataElement
        {
            get
            {
                return _DataElement;
            }
        }

        /// <summary>
        /// Rebuilds the inner adapter whenever the wrapped element swaps its inner data element, so
        /// formatting always uses the current one.
        /// </summary>
        private void InnerDataElementChangedEventHandler(object sender, EventArgs e)
        {
            var parameterCache = new ParameterCache();
            parameterCache.Add("DataElement", DataElement);
            CreateInnerUIAdapter(parameterCache);
        }

        protected virtual string PostProcessFormattedValue(string formattedValue)
        {
            return formattedValue;
        }
        public string FormattedValue
        {
            [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
            get
            {
                // Encoding.Unicode is used both for writing and for decoding, so the bytes turn
                // back into the same text the hook wrote.
                using (Stream formattedValueStream = new MemoryStream())
                {
                    using (BinaryWriter bw = new BinaryWriter(formattedValueStream, Encoding.Unicode))
                    {
                        HookWriteValue(InnerUIAdapter, bw, DataElement.Value);

                        byte[] formattedValueBytes = ((MemoryStream)formattedValueStream).ToArray();
                        string formattedValue = Encoding.Unicode.GetString(formattedValueBytes);

                        return PostProcessFormattedValue(formattedValue);
                    }
                }
            }
            set
            {
                ParseAndSetValue(value);
            }
        }

        public void ParseAndSetValue(string s)
        {
            HookParseAndSetValue(DataElement, s, InnerUIAdapter);
        }

        protected object InnerUIAdapter
        {
            get
            {
                return _InnerUIAdapter;
            }
        }

        internal virtual void Disconnect()
        {
            DataElement.InnerDataElementChanged -= InnerDataElementChangedEventHandler;
        }

        private SADataElement _DataElement;
        private object _InnerUIAdapter;
    }
}
