/*
 * Defines an ArgumentException that carries the rejected value. The parameterless and one-argument
 * constructors chain to the two-argument one, which gives a null value and the default message
 * "Invalid property value".
 */
using System;

namespace Keysight.SA.Data
{
    public class InvalidParameterValueException : ArgumentException
    {
        public object InvalidValue
        {
            get { return m_InvalidValue; }
        }
        public InvalidParameterValueException()
            : this(null) { }
        public InvalidParameterValueException(object invalidValue)
            : this("Invalid property value", invalidValue) { }
        public InvalidParameterValueException(string message, object invalidValue)
            : base(message)
        {
            m_InvalidValue = invalidValue;
        }
        private object m_InvalidValue;
    }
}
