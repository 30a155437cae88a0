// Stand-in for the missing host framework (Keysight.Ccl): a SCPI mnemonic with its short and long form.
using System;

namespace Keysight.Ccl.Api.UI.Scpi
{
    /// <summary>
    /// A mnemonic written in SCPI case, such as "SANalyzer": the short form is the upper-case lead
    /// ("SAN"), the long form the whole name in upper case ("SANALYZER"). A name with no
    /// lower-case letter is its own short form. Trailing digits belong to both forms: "TRACe1"
    /// gives "TRAC1" and "TRACE1".
    /// </summary>
    public class ScpiName
    {
        private static readonly char[] Digits = "0123456789".ToCharArray();

        public ScpiName(string mnemonic)
        {
            if (mnemonic == null)
                throw new ArgumentNullException("mnemonic");
            string letters = mnemonic.TrimEnd(Digits);
            ShortForm = (ShortFormOf(letters) + mnemonic.Substring(letters.Length)).ToUpperInvariant();
            LongForm = mnemonic.ToUpperInvariant();
        }

        public string ShortForm { get; private set; }

        public string LongForm { get; private set; }

        /// <summary>True when the text is the short or the long form, in any case.</summary>
        public bool Matches(string text)
        {
            return string.Equals(text, ShortForm, StringComparison.OrdinalIgnoreCase)
                || string.Equals(text, LongForm, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The text before the first lower-case letter, or all of it when there is none.</summary>
        public static string ShortFormOf(string mnemonic)
        {
            for (int i = 0; i < mnemonic.Length; i++)
            {
                if (char.IsLower(mnemonic[i]))
                    return mnemonic.Substring(0, i);
            }
            return mnemonic;
        }
    }
}
