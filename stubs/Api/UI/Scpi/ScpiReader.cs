// Stand-in for the missing host framework (Keysight.Ccl): reading the arguments of one SCPI message unit.
using System;
using System.Collections.Generic;
using System.Text;

namespace Keysight.Ccl.Api.UI.Scpi
{
    /// <summary>
    /// Reads the comma-separated arguments of one message unit. A token is a quoted string (quotes
    /// kept), a block or non-decimal number starting with '#', or plain text up to the next comma,
    /// trimmed.
    /// </summary>
    public class ScpiReader
    {
        private readonly string _Text;
        private int _Position;

        public ScpiReader(string text)
        {
            _Text = text ?? string.Empty;
        }

        public bool AtEnd
        {
            get
            {
                SkipWhitespace();
                return _Position >= _Text.Length;
            }
        }

        public string ReadToken()
        {
            SkipWhitespace();
            if (_Position >= _Text.Length)
                throw new InstrumentException(ScpiStatusNumber.MissingParameter);
            char first = _Text[_Position];
            if (first == '"' || first == '\'')
                return ReadQuoted(first);
            if (first == ',')
                throw new InstrumentException(ScpiStatusNumber.SyntaxError);
            int start = _Position;
            while (_Position < _Text.Length && _Text[_Position] != ',')
                _Position++;
            return _Text.Substring(start, _Position - start).Trim();
        }

        /// <summary>Takes the comma before the next argument; false at the end of the arguments.</summary>
        public bool ReadSeparator()
        {
            SkipWhitespace();
            if (_Position >= _Text.Length)
                return false;
            if (_Text[_Position] != ',')
                throw new InstrumentException(ScpiStatusNumber.InvalidSeparator);
            _Position++;
            return true;
        }

        private string ReadQuoted(char quote)
        {
            var sb = new StringBuilder();
            sb.Append(quote);
            _Position++;
            while (_Position < _Text.Length)
            {
                char c = _Text[_Position++];
                sb.Append(c);
                if (c == quote)
                {
                    if (_Position < _Text.Length && _Text[_Position] == quote)
                    {
                        _Position++;
                        continue;
                    }
                    return sb.ToString();
                }
            }
            throw new InstrumentException(ScpiStatusNumber.StringDataError, null, "Missing closing quote");
        }

        private void SkipWhitespace()
        {
            while (_Position < _Text.Length && char.IsWhiteSpace(_Text[_Position]))
                _Position++;
        }
    }

    /// <summary>
    /// The values a message stages for its data elements. They are constrained when staged, so a
    /// refused argument stops the message before any element changes, and stored on Commit.
    /// </summary>
    public class ScpiTransaction
    {
        private readonly List<KeyValuePair<DataElement, object>> _Values = new List<KeyValuePair<DataElement, object>>();

        public void Add(DataElement element, object value)
        {
            _Values.Add(new KeyValuePair<DataElement, object>(element, element.Constrain(value)));
        }

        /// <summary>The value last staged for the element, or null.</summary>
        public object ValueFor(DataElement element)
        {
            for (int i = _Values.Count - 1; i >= 0; i--)
            {
                if (_Values[i].Key == element)
                    return _Values[i].Value;
            }
            return null;
        }

        public void Commit()
        {
            foreach (var pair in _Values)
                pair.Key.Value = pair.Value;
            _Values.Clear();
        }
    }

    /// <summary>What parsing one argument gave, and whether it ended the arguments.</summary>
    public class ParseParameterInfo
    {
        public ParseParameterInfo(object parsedParameter, bool pmusPmt)
        {
            ParsedParameter = parsedParameter;
            PmusPmt = pmusPmt;
        }

        public object ParsedParameter { get; private set; }

        /// <summary>True when the argument was the last of the message unit.</summary>
        public bool PmusPmt { get; private set; }
    }
}
