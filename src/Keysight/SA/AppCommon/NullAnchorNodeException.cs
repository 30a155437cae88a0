/*
 * Exception that carries the SCPI command being handled. The shorter constructors chain to the
 * two-argument one, supplying a default message and, for the parameterless one, a null command.
 */
using System;

namespace Keysight.SA.AppCommon
{
    public class NullAnchorNodeException : Exception
    {
        private string m_scpicommand;
        public string ScpiCommand { get { return m_scpicommand; } }

        #region CTORs
        public NullAnchorNodeException() :
            this(null)
        {
        }

        public NullAnchorNodeException(string scpicommand) :
            this("Failed to find anchornode", scpicommand)
        {
        }

        public NullAnchorNodeException(string message, string scpicommand) :
            base(message)
        {
            m_scpicommand = scpicommand;
        }
        #endregion
    }
}
