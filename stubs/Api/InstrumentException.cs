// Stand-in for the missing host framework (Keysight.Ccl): the exception that carries a SCPI status.
using System;

namespace Keysight.Ccl.Api
{
    /// <summary>
    /// An error with a SCPI status number. Its message is the given text formatted with the
    /// arguments, or the standard text of the number when no text is given.
    /// </summary>
    public class InstrumentException : Exception
    {
        public InstrumentException(ScpiStatusNumber statusNumber)
            : this(statusNumber, null, null)
        {
        }

        public InstrumentException(ScpiStatusNumber statusNumber, Enum resource, string message, params object[] arguments)
            : base(MessageText(statusNumber, message, arguments))
        {
            StatusNumber = statusNumber;
        }

        public ScpiStatusNumber StatusNumber { get; private set; }

        private static string MessageText(ScpiStatusNumber statusNumber, string message, object[] arguments)
        {
            if (message == null)
                return ScpiErrorText.Of(statusNumber);
            return (arguments != null && arguments.Length > 0) ? string.Format(message, arguments) : message;
        }
    }

    /// <summary>The standard texts of the SCPI error numbers.</summary>
    public static class ScpiErrorText
    {
        public static string Of(ScpiStatusNumber number)
        {
            switch (number)
            {
                case ScpiStatusNumber.NoError: return "No error";
                case ScpiStatusNumber.SyntaxError: return "Syntax error";
                case ScpiStatusNumber.InvalidSeparator: return "Invalid separator";
                case ScpiStatusNumber.DataTypeError: return "Data type error";
                case ScpiStatusNumber.ParameterNotAllowed: return "Parameter not allowed";
                case ScpiStatusNumber.MissingParameter: return "Missing parameter";
                case ScpiStatusNumber.UndefinedHeader: return "Undefined header";
                case ScpiStatusNumber.HeaderSuffixOutOfRange: return "Header suffix out of range";
                case ScpiStatusNumber.InvalidSuffix: return "Invalid suffix";
                case ScpiStatusNumber.InvalidCharacterData: return "Invalid character data";
                case ScpiStatusNumber.StringDataError: return "String data error";
                case ScpiStatusNumber.ExecutionError: return "Execution error";
                case ScpiStatusNumber.ExecClrTabError: return "Settings conflict";
                case ScpiStatusNumber.DataOutOfRange: return "Data out of range";
                case ScpiStatusNumber.TooMuchData: return "Too much data";
                case ScpiStatusNumber.execution__Illegal_parameter_value__224: return "Illegal parameter value";
                default: return number.ToString();
            }
        }
    }
}
