using System;
using System.Collections;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Hooks
{
    /// <summary>
    /// An enum SCPI parameter whose mnemonics come from a table of names instead of the enum's
    /// attributes. A name matches in its short or long form; the answer is the shortest name of
    /// the value.
    /// </summary>
    public class HookSAScpiEnumParameter : EnumParameter
    {
        private readonly Hashtable _NamesToIntHashtable = new Hashtable();
        private bool _UsingEnumDataElement;

        public HookSAScpiEnumParameter(IntDataElement dataElement)
            : base(dataElement)
        {
        }

        public HookSAScpiEnumParameter(EnumDataElement dataElement)
            : base(dataElement)
        {
            _UsingEnumDataElement = true;
        }

        /// <summary>
        /// Each name, exactly as given, mapped to its value as an int.
        /// </summary>
        public Hashtable NamesToIntHashtable
        {
            get { return _NamesToIntHashtable; }
        }

        public new DataElement DataElement
        {
            get { return ((ScpiParameter)this).DataElement; }
        }

        /// <summary>
        /// Fills the name table; values may be ints or enum values.
        /// </summary>
        protected void Init(bool usingEnumDataElement, IList names, IList values)
        {
            _UsingEnumDataElement = usingEnumDataElement;
            _NamesToIntHashtable.Clear();
            for (int i = 0; i < names.Count && i < values.Count; i++)
            {
                if (names[i] != null && values[i] != null)
                {
                    _NamesToIntHashtable[names[i]] = Convert.ToInt32(values[i]);
                }
            }
        }

        public override object ParseToken(string token)
        {
            string text = token.Trim();
            foreach (DictionaryEntry entry in _NamesToIntHashtable)
            {
                if (new ScpiName((string)entry.Key).Matches(text))
                {
                    int value = (int)entry.Value;
                    if (_UsingEnumDataElement)
                    {
                        return Enum.ToObject(((EnumDataElement)DataElement).EnumType, value);
                    }
                    return value;
                }
            }
            throw new InstrumentException(ScpiStatusNumber.InvalidCharacterData, null, string.Format("Illegal parameter value; '{0}'", token));
        }

        public override string FormatResponse(object value)
        {
            int number = Convert.ToInt32(value);
            string answer = null;
            foreach (DictionaryEntry entry in _NamesToIntHashtable)
            {
                if ((int)entry.Value == number)
                {
                    string shortForm = new ScpiName((string)entry.Key).ShortForm;
                    if (answer == null || shortForm.Length < answer.Length)
                    {
                        answer = shortForm;
                    }
                }
            }
            return answer ?? number.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The current value as a SCPI token.
        /// </summary>
        protected string ToString(string format, IFormatProvider formatProvider)
        {
            return FormatResponse(DataElement.UnlockedValue);
        }
    }
}
