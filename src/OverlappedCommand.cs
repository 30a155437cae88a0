using System;


namespace Keysight.SA.Data
{
    /// <summary>
    /// Class used to wrap user callbacks
    /// </summary>
    public class OverlappedCommand
    {
        private Delegate m_callbackDelegate;
        private object[] m_methodParameters;
        private object[] m_scpiParameters;
        public OverlappedCommand()  { }
        /// <summary>
        /// Holds a callback, the arguments for it, and the SCPI parameters. The arrays are stored
        /// as given and are not copied.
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

        /// <summary>
        /// Write-only. The value is read back through GetMethodParameters.
        /// </summary>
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
    }
}
