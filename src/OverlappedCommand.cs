/*
 * Wraps a callback delegate with two argument arrays and turns them into a SCPI command that runs
 * the callback, while asking for a query throws. The arrays are read back through the Get methods,
 * because their properties only set.
 */
using System;
using System.Linq;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.Ccl.Api.UI.Scpi;


namespace Keysight.SA.Data
{
    /// <summary>
    /// Class used to wrap user callbacks
    /// </summary>
    public class OverlappedCommand : ScpiFactoryObject
    {
        private Delegate m_callbackDelegate;
        private object[] m_methodParameters;
        private object[] m_scpiParameters;
        public OverlappedCommand()  { }
        /// <summary>
        /// Keeps references to the arrays given, so later changes the caller makes to them show
        /// through.
        /// </summary>
        public OverlappedCommand(Delegate callbackDelegate, object[] callBackMethodParameters, object[] scpiParameters)
        {
            m_callbackDelegate = callbackDelegate;
            m_methodParameters = callBackMethodParameters;
            m_scpiParameters = scpiParameters;
        }

        public Delegate CallbackDelegate
        {
            set { m_callbackDelegate = value; }
            get { return m_callbackDelegate; }
        }

        public object[] MethodParameters
        {
            set { m_methodParameters = value; }
        }

        public object[] ScpiParameters
        {
            set { m_scpiParameters = value; }
        }

        public object[] GetMethodParameters()
        {
            return m_methodParameters;
        }

        public object[] GetScpiParameters()
        {
            return m_scpiParameters;
        }

        /// <summary>
        /// As for ImmediateAction: the method parameters are settings, whose values the callback
        /// receives, and the SCPI parameters are ScpiParameters. It can never be queried.
        /// </summary>
        protected override CdfExtensions.SAScpiCommand OnCreateScpiCommand(CdfExtensions.SANumericSuffixDataElement numericSuffix)
        {
            // Each method parameter must be an IScpiSetting and each SCPI parameter a
            // ScpiParameter; Cast checks every element as ToArray runs and throws
            // InvalidCastException on a mismatch. A null array is passed on as null.
            var action = new CommandUIAction(m_callbackDelegate, null, m_methodParameters?.Cast<IScpiSetting>().ToArray());
            return new CdfExtensions.SAScpiCommand(this, m_scpiParameters?.Cast<ScpiParameter>().ToArray(), action, null);
        }

        protected override ScpiQuery OnCreateScpiQuery(CdfExtensions.SANumericSuffixDataElement numericSuffix)
        {
            throw new InvalidOperationException("An OverlappedCommand cannot be queried.");
        }
    }
}
