// Stand-in for the missing host framework (Keysight.Ccl): a text value with length limits.
using System;

namespace Keysight.Ccl.Api.UI
{
    /// <summary>
    /// Text with a minimum length, a maximum length (which may follow another element) and an
    /// optional set of acceptable characters. A longer text is cut to the maximum length.
    /// </summary>
    public class StringDataElement : DataElement, IScpiString
    {
        private readonly NumericConstraint _MaxLength;

        public StringDataElement(string defaultValue)
            : this(defaultValue, 0, null, null)
        {
        }

        public StringDataElement(string defaultValue, int minLength, NumericConstraint maxLength, string acceptableChars)
            : base(defaultValue)
        {
            MinLength = minLength;
            _MaxLength = maxLength;
            AcceptableChars = acceptableChars;
        }

        public int MinLength { get; private set; }

        /// <summary>The longest text allowed; int.MaxValue without a limit.</summary>
        public int MaxLength
        {
            get { return _MaxLength == null ? int.MaxValue : (int)Math.Min(int.MaxValue, _MaxLength.Limit); }
        }

        public string AcceptableChars { get; private set; }

        public override object Constrain(object value)
        {
            string text = value as string;
            if (text == null)
                throw new ArgumentException("The value must be a string.");
            if (AcceptableChars != null)
            {
                foreach (char c in text)
                {
                    if (AcceptableChars.IndexOf(c) < 0)
                        throw new ArgumentException(string.Format("The character '{0}' is not allowed.", c));
                }
            }
            if (text.Length < MinLength)
                throw new ArgumentException(string.Format("The text must have at least {0} characters.", MinLength));
            return text.Length > MaxLength ? text.Substring(0, MaxLength) : text;
        }
    }
}
