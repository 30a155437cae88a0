/*
 * Splits one SCPI string's colon-separated pieces into parsed mnemonics and accumulated paths, and
 * reports problems through caller-supplied error and warning delegates. An ErrorGenerator is bound
 * to a single SCPI string and is shared by every MnemonicParser and MnemonicPath call made for it.
 * Each MnemonicParser handles one piece: its optional brackets, its numeric suffix in angle
 * brackets and its uppercase abbreviation. A MnemonicPath takes parsers in order between
 * BeginMnemonicPath and EndMnemonicPath, and builds the full path, the minimum path and the single
 * numeric suffix allowed per string.
 */
using Keysight.Ccl.Api.UI.Scpi;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;

namespace Keysight.SA.AppCommon
{
    #region class ErrorGenerator
    /// <summary>
    /// Errors are never stored and go to the error delegate on every call, while at most one
    /// warning per WarningTypeEnum value is kept. Neither delegate is checked for null.
    /// </summary>
    internal class ErrorGenerator
    {
        #region class fields
        private ExceptionHandlerDelegate OnError;
        private ExceptionHandlerDelegate OnWarning;
        private string _ScpiString;
        /// <summary>
        /// Holds the first warning recorded for each type. Being sorted, it makes Warnings list
        /// them in enum order. Its lock also guards _SuppressedWarnings.
        /// </summary>
        private SortedDictionary<WarningTypeEnum, Exception> _Warnings = new SortedDictionary<WarningTypeEnum, Exception>();
        /// <summary>
        /// A missing key means not suppressed, and a stored false behaves the same way.
        /// </summary>
        private SortedDictionary<WarningTypeEnum, bool> _SuppressedWarnings = new SortedDictionary<WarningTypeEnum, bool>();
        #endregion
        #region constructors
        public ErrorGenerator(string scpiString, ExceptionHandlerDelegate onError, ExceptionHandlerDelegate onWarning)
        {
            _ScpiString = scpiString;
            OnError = onError;
            OnWarning = onWarning;
        }
        #endregion
        #region public methods
        /// <summary>
        /// The message is quoted with the SCPI string and a period is appended, so callers pass it
        /// without one: Error("bad suffix") on "FREQ&lt;x&gt;" gives Error in SCPI string
        /// "FREQ&lt;x&gt;": bad suffix. If the delegate returns rather than throws, the caller
        /// carries on with its repaired values.
        /// </summary>
        public void Error(string message)
        {
            OnError(new ArgumentException(string.Format("Error in SCPI string \"{0}\": {1}.", _ScpiString, message)));
        }
        #endregion
        #region warnings

        /// <summary>
        /// These phrases are shared by AmbiguousMnemonicCollisionFormat and GetKnownWarningType, so
        /// a message built from the format is recognized again.
        /// </summary>
        private const string AmbiguousMnemonicFound = "Ambiguous mnemonic found";
        private const string CollidesWith = "Collides with";
        private const string NewNodeAddedToTree = "New node is being added to tree";

        /// <summary>
        /// With "SENS:FREQ" this gives: Ambiguous mnemonic found. Collides with 'SENS:FREQ'. New
        /// node is being added to tree
        /// </summary>
        public const string AmbiguousMnemonicCollisionFormat = AmbiguousMnemonicFound + ". " + CollidesWith + " '{0}'. " + NewNodeAddedToTree;
        public void AmbiguousMnemonicCollisionWarning(string existingScpi)
        {
            string ambiguousMnemonicCollisionMessage = string.Format(AmbiguousMnemonicCollisionFormat, existingScpi);
            Warning(WarningTypeEnum.AmbiguousMnemonicCollision, new ArgumentException(
                string.Format("Warning for SCPI string '{0}': {1}.", _ScpiString, ambiguousMnemonicCollisionMessage)));
        }

        public enum WarningTypeEnum { Unknown = 0, AmbiguousMnemonicCollision = 1, /*ypu can add more known warning types here if you need to*/ }

        /// <summary>
        /// Suppression is checked first, so a suppressed warning is neither stored nor fired.
        /// Otherwise only the first warning of each type is stored and passed to OnWarning, and
        /// later ones of that type are dropped even if their exception differs. The warning is
        /// stored before OnWarning runs, so it stays recorded if the delegate throws.
        /// </summary>
        public void Warning(WarningTypeEnum type, Exception ex)
        {
            lock (_Warnings)
            {
                if (_SuppressedWarnings.ContainsKey(type) && _SuppressedWarnings[type])
                {//do not fire this warning if it is being suppressed
                    return;
                }
                if (!_Warnings.ContainsKey(type))
                {//do not do anything more if this warning has already been recorded
                    _Warnings.Add(type, ex);
                    OnWarning(ex);//Fire the warning
                }
            }
        }
        /// <summary>
        /// Copied under the lock, so a list already handed out does not change later.
        /// </summary>
        public List<Exception> Warnings
        {
            get
            {
                lock (_Warnings)
                {
                    return new List<Exception>(_Warnings.Values);
                }
            }
        }
        /// <summary>
        /// All three phrases must appear, in any order. Anything else, including an empty message,
        /// is Unknown, and a null message throws from Contains.
        /// </summary>
        public WarningTypeEnum GetKnownWarningType(string message)
        {
            if (message.Contains(AmbiguousMnemonicFound) && message.Contains(CollidesWith) && message.Contains(NewNodeAddedToTree))
                return WarningTypeEnum.AmbiguousMnemonicCollision;
            return WarningTypeEnum.Unknown;
        }
        /// <summary>
        /// Turning suppression on also discards a warning of that type that is already stored.
        /// Turning it off later does not restore that warning, but the next warning of that type is
        /// then stored and fired.
        /// </summary>
        public void SuppressWarning(WarningTypeEnum type, bool value)
        {
            lock (_Warnings)
            {
                if (!_SuppressedWarnings.ContainsKey(type))
                {
                    _SuppressedWarnings.Add(type, value);
                }
                else
                { //set the value of the type to the new value
                    _SuppressedWarnings[type] = value;
                }

                if (_SuppressedWarnings[type] && _Warnings.ContainsKey(type))
                {//Don't store a warning if we are suppressing it
                    _Warnings.Remove(type);
                }
            }
        }
        public bool IsWarningSuppressed(WarningTypeEnum type)
        {
            if (!_SuppressedWarnings.ContainsKey(type))
            {
                return false;
            }
            else
            {
                return _SuppressedWarnings[type];
            }
        }
        #endregion
        #region properties
        public string ScpiString { get { return _ScpiString; } }
        #endregion
    }
    #endregion
    #region class MnemonicParser
    /// <summary>
    /// ParseMnemonic sets every result, and the properties read null or false until it has run.
    /// Errors go to the shared ErrorGenerator.
    /// </summary>
    internal class MnemonicParser
    {
        #region class fields

        ErrorGenerator _ErrorGenerator;
        Data.IScpiFactoryObject _ScpiFactoryObject;
        string _ConstructableMnemonic;
        string _FindableMnemonic;
        /// <summary>
        /// True only for an empty "&lt;&gt;"; a suffix with content sets _NumericSuffix instead.
        /// </summary>
        bool _HasHiddenNumericSuffix;
        Data.CdfExtensions.SANumericSuffixDataElement _NumericSuffix;
        string _AbbreviatedMnemonic;
        bool _IsOptional;

        #endregion
        #region constructors

        public MnemonicParser(ErrorGenerator errorGenerator, Data.IScpiFactoryObject scpiFactoryObject)
        {
            _ErrorGenerator = errorGenerator;
            _ScpiFactoryObject = scpiFactoryObject;
        }

        #endregion
        #region public methods

        public string ConstructableMnemonic
        {
            get { return _ConstructableMnemonic; }
        }

        public string FindableMnemonic
        {
            get { return _FindableMnemonic; }
        }

        public bool HasHiddenNumericSuffix
        {
            get { return _HasHiddenNumericSuffix; }
        }

        public Data.CdfExtensions.SANumericSuffixDataElement NumericSuffix
        {
            get { return _NumericSuffix; }
        }

        public string AbbreviatedMnemonic
        {
            get { return _AbbreviatedMnemonic; }
        }

        public bool IsOptional
        {
            get { return _IsOptional; }
        }

        /// <summary>
        /// Both helpers work on the raw piece and not on each other's output. The findable form
        /// prefers the bracket-stripped text, so an optional piece keeps its suffix text there,
        /// while the constructable form keeps the brackets and drops the suffix. For
        /// "[MEASure&lt;3&gt;]" the findable form is "MEASure&lt;3&gt;", the constructable form is
        /// "[MEASure]" and the abbreviation is "MEAS"; the piece is optional and its suffix element
        /// is built from specifier 3.
        /// </summary>
        public void ParseMnemonic(string mnemonic)
        {
            string optionalMnemonic = ParseOptional(mnemonic);
            string hiddenSuffixMnemonic = ParseNumericSuffix(mnemonic);

            if (optionalMnemonic != null)
                _FindableMnemonic = optionalMnemonic;
            else if (hiddenSuffixMnemonic != null)
                _FindableMnemonic = hiddenSuffixMnemonic;
            else
                _FindableMnemonic = mnemonic;

            if (hiddenSuffixMnemonic != null)
                _ConstructableMnemonic = hiddenSuffixMnemonic;
            else
                _ConstructableMnemonic = mnemonic;

            _AbbreviatedMnemonic = ParseAbbreviation(_FindableMnemonic);
        }

        /// <summary>
        /// Keeps characters from the start, skips brackets, and stops at the first lowercase
        /// letter, digit, '&lt;' or '|'. "FREQuency" gives "FREQ", "[SENSe]" gives "SENS", "RF" is
        /// kept whole, and a piece starting in lowercase gives an empty string.
        /// </summary>
        public static string ParseAbbreviation(string mnemonic)
        {
            StringBuilder abbreviatedMnemonic = new StringBuilder();

            //Parse characters in mnemonic until the abbreviation is determined or we run out of characters
            for (int index = 0; index < mnemonic.Length; index++)
            {
                char ch = mnemonic[index];
                //skip [ and ] chars.
                if (ch == '[' || ch == ']')
                    continue;
                //break when encountering lower characters, digits, < or | symbols
                //These are only found in the full mnemonic once you've reached the end of
                //the abbreviation.
                if (char.IsLower(ch) || char.IsDigit(ch) || ch == '<' || ch == '|')
                {
                    break;
                }
                abbreviatedMnemonic.Append(ch);
            }
            return abbreviatedMnemonic.ToString();
        }

        /// <summary>
        /// Returns the piece without its suffix, or null when it has no '&lt;'. Only the first
        /// '&lt;' is located, and the suffix is taken to run to the end of the piece, stopping
        /// before a final ']' if there is one.
        /// </summary>
        private string ParseNumericSuffix(string mnemonic)
        {
            string strippedMnemonic;

            //look for start of hidden suffix
            int suffixStart = mnemonic.IndexOf('<');

            //if there is no suffix
            if (suffixStart == -1)
            {
                _HasHiddenNumericSuffix = false;
                _NumericSuffix = null;
                strippedMnemonic = null;
            }
            else
            {
                //it's an error if there is no angle bracket at the end of the mnemonic, we can still 
                //recover from this by appending it ourselves
                if (!mnemonic.EndsWith(">]") && !mnemonic.EndsWith(">"))
                {
                    _ErrorGenerator.Error("Could not find a matching angle bracket at the end of the mnemonic");
                    mnemonic += ">";
                }

                //look for the end of the suffix string
                int suffixEnd = mnemonic.EndsWith(">]") ? mnemonic.Length - 2 : mnemonic.Length - 1;

                //look for strings like this in the mnemonic: <>
                if (suffixEnd - suffixStart == 1)
                {
                    _HasHiddenNumericSuffix = true;
                    _NumericSuffix = null;
                    strippedMnemonic = mnemonic.Replace("<>", string.Empty);
                }
                else
                {//parse contents of suffix characters between: < and >
                    string suffixString = mnemonic.Substring(suffixStart + 1, suffixEnd - (suffixStart + 1));

                    //look for no-zero specifier or maximum value
                    bool noZeroSpecifier;
                    string maxValueSpecifier;
                    // Only the first two comma-separated parts are read. In "<0,3>" the minimum
                    // part is "0" and the maximum part is "3".
                    string[] suffixStrings = suffixString.Split(new char[] { ',' });
                    if (suffixStrings.Length == 1)
                    {//there is no minimum value; in this case 0 is illegal
                        noZeroSpecifier = false;
                        maxValueSpecifier = suffixString;
                    }
                    else
                    {//first part of the specifier must be 0 or 1 and the second part is the
                        //maximum value.  If the first part is 0 then we add one to the maximum
                        //value and treat the lowest value as 1.
                        if (suffixStrings[0] != "0" && suffixStrings[0] != "1")
                        {
                            _ErrorGenerator.Error("The minimum value for a numeric suffix must be 0 or 1");
                        }
                        // When the minimum is "0" the size gets one extra: "<0,3>" gives size 4,
                        // while "<1,3>" and "<3>" give size 3.
                        noZeroSpecifier = suffixStrings[0] == "0";

                        // Confirm the max value is a valid integer.
                        int value = 0;
                        // A non-integer maximum is rebuilt as the minimum plus one, and a minimum
                        // that also fails to parse counts as 0 because TryParse zeroes its output.
                        // So "<1,x>" becomes "2" and "<0,x>" becomes "1".
                        if (int.TryParse(suffixStrings[1], out value) == false)
                        {
                            _ErrorGenerator.Error("This SCPI string does not have a maximum value");
                            value = 1;

                            int.TryParse(suffixStrings[0], out value);
                            suffixStrings[1] = (value + 1).ToString();
                        }
                        maxValueSpecifier = suffixStrings[1];
                    }

                    //determine specifier if possible, else error
                    int specifier;
                    // A single non-integer part such as "<N>" reaches this fallback with
                    // noZeroSpecifier false, so the specifier becomes 2.
                    if (!int.TryParse(maxValueSpecifier, out specifier))
                    {
                        _ErrorGenerator.Error("The numeric suffix must be an integer greater than 1");
                        specifier = noZeroSpecifier ? 1 : 2;
                    }

                    //determine size of suffix and validate the result
                    int size = noZeroSpecifier ? specifier + 1 : specifier;
                    // "<1>" and "<0,0>" both give size 1 and are reported here.
                    if (size < 2)
                    {
                        _ErrorGenerator.Error("The size of a numeric suffix must be greater than 1");
                        size = 2;
                    }

                    // Is it a parameter array or an immediateAction?
                    if (_ScpiFactoryObject is Data.IParameterArray)
                    {
                        Data.IParameterArray array = (Data.IParameterArray)_ScpiFactoryObject;
                        if (size != array.Size)
                        {
                            _ErrorGenerator.Error("The size of the parameter array does not match the size specified in the SCPI string");
                            size = array.Size;
                        }
                    }
                    else if (_ScpiFactoryObject is Data.ImmediateAction)
                    {
                        Data.ImmediateAction ia = (Data.ImmediateAction)_ScpiFactoryObject;

                        if (ia.IsArray == false)
                            _ErrorGenerator.Error("The immediate action is not an array, but the SCPI string indicates that it is");
                    }
                    else
                    {
                        string message = string.Format("The parameter type \"{0}\" does not support a numeric suffix",
                            _ScpiFactoryObject.GetType().Name);
                        _ErrorGenerator.Error(message);
                    }

                    //set results
                    _HasHiddenNumericSuffix = false;
                    _NumericSuffix = new Data.CdfExtensions.SANumericSuffixDataElement(noZeroSpecifier, specifier, false);
                    // Cuts at '<' and puts back a closing ']' that followed the suffix, so
                    // "[CHANnel<4>]" gives "[CHANnel]".
                    strippedMnemonic = mnemonic.EndsWith(">]") ?
                        mnemonic.Substring(0, suffixStart) + "]" :
                        mnemonic.Substring(0, suffixStart);
                }
            }
            return strippedMnemonic;
        }

        /// <summary>
        /// A piece must both start with '[' and end with ']'. "[SENSe]" returns "SENSe", and null
        /// sends ParseMnemonic to its other forms.
        /// </summary>
        private string ParseOptional(string mnemonic)
        {
            string strippedMnemonic;
            if (mnemonic.StartsWith("[") && mnemonic.EndsWith("]"))
            {
                _IsOptional = true;
                strippedMnemonic = mnemonic.Substring(1, mnemonic.Length - 2);
            }
            else
            {
                _IsOptional = false;
                strippedMnemonic = null;
            }
            return strippedMnemonic;
        }

        /// <summary>
        /// The suffix comes back after any closing bracket, and its number is the element's
        /// MaxValue, not the original text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder mnemonic = new StringBuilder();
            mnemonic.Append(_ConstructableMnemonic);
            if (_NumericSuffix != null)
            {
                mnemonic.Append('<');
                mnemonic.Append(_NumericSuffix.MaxValue);
                mnemonic.Append('>');
            }
            else if (_HasHiddenNumericSuffix)
            {
                mnemonic.Append("<>");
            }
            return mnemonic.ToString();
        }


        #endregion
    }
    #endregion
    #region class MnemonicPath
    /// <summary>
    /// BeginMnemonicPath resets only the per-string state. _HiddenNumericSuffixNodes and
    /// _ScpiStringsWithAHiddenNumericSuffix are never cleared, so they grow for the life of the
    /// instance.
    /// </summary>
    internal class MnemonicPath
    {
        #region class fields

        StringCollection _HiddenNumericSuffixNodes = new StringCollection();
        StringBuilder _MnemonicPath = new StringBuilder();
        StringBuilder _MinimumMnemonicPath = new StringBuilder();
        bool _HasHiddenNumericSuffix;
        Data.CdfExtensions.SANumericSuffixDataElement _NumericSuffix;
        /// <summary>
        /// Duplicates are kept if the same string is built again.
        /// </summary>
        StringCollection _ScpiStringsWithAHiddenNumericSuffix = new StringCollection();

        #endregion
        #region public methods

        public void BeginMnemonicPath()
        {
            _MnemonicPath = new StringBuilder();
            _MinimumMnemonicPath = new StringBuilder();
            _NumericSuffix = null;
            _HasHiddenNumericSuffix = false;
        }

        /// <summary>
        /// Must follow the last PushMnemonic of a string, because it saves the full path as it
        /// stands at that moment.
        /// </summary>
        public void EndMnemonicPath()
        {
            if (_HasHiddenNumericSuffix)
            {//record that this string has a hidden numeric suffix and save the string
                _ScpiStringsWithAHiddenNumericSuffix.Add(_MnemonicPath.ToString());
            }
        }

        public bool HasHiddenNumericSuffix
        {
            get { return _HasHiddenNumericSuffix; }
        }

        public bool IsNodeRegisteredAsHiddenNumericSuffix
        {
            get
            {
                return _HiddenNumericSuffixNodes.Contains(_MnemonicPath.ToString());
            }
        }

        public Data.CdfExtensions.SANumericSuffixDataElement NumericSuffix
        {
            get { return _NumericSuffix; }
        }

        /// <summary>
        /// Pushing "[SENSe]", "FREQuency" and "CENTer" gives the full path "SENSe:FREQuency:CENTer"
        /// and the minimum path "FREQ:CENT", because optional pieces and empty abbreviations add
        /// nothing to the minimum path. A second suffix of either kind is reported, yet it is still
        /// recorded, so the last explicit suffix wins.
        /// </summary>
        public void PushMnemonic(ErrorGenerator errorGenerator, MnemonicParser mnemonic)
        {
            //add mnemonic
            if (_MnemonicPath.Length > 0)
                _MnemonicPath.Append(':');
            _MnemonicPath.Append(mnemonic.FindableMnemonic);

            string trimmedMnemonic = TrimToMinimum(mnemonic);
            if (!string.IsNullOrEmpty(trimmedMnemonic))
            {
                if (_MinimumMnemonicPath.Length > 0)
                    _MinimumMnemonicPath.Append(":");
                _MinimumMnemonicPath.Append(trimmedMnemonic);
            }

            //examine numeric suffix
            if (mnemonic.NumericSuffix != null)
            {
                if (_HasHiddenNumericSuffix || _NumericSuffix != null)
                {
                    errorGenerator.Error("A SCPI string can have only one numeric suffix");
                }
                _NumericSuffix = mnemonic.NumericSuffix;
            }
            else if (mnemonic.HasHiddenNumericSuffix)
            {
                if (_HasHiddenNumericSuffix || _NumericSuffix != null)
                {
                    errorGenerator.Error("A SCPI string can have only one numeric suffix");
                }
                _HasHiddenNumericSuffix = true;
                if (!_HiddenNumericSuffixNodes.Contains(_MnemonicPath.ToString()))
                {
                    _HiddenNumericSuffixNodes.Add(_MnemonicPath.ToString());
                }
            }
        }

        private string TrimToMinimum(MnemonicParser mnemonic)
        {
            if (mnemonic.IsOptional)
                return string.Empty;
            else
                return mnemonic.AbbreviatedMnemonic;
        }

        /// <summary>
        /// Swaps only when an element is held and the new one has the same MinValue and MaxValue.
        /// Otherwise it throws and keeps the current element.
        /// </summary>
        public void ReplaceNumericSuffixInstance(Data.CdfExtensions.SANumericSuffixDataElement numericSuffix)
        {
            if (_NumericSuffix == null)
                throw new InvalidOperationException("No numeric suffix instance to replace.");
            if (_NumericSuffix.MinValue != numericSuffix.MinValue ||
                _NumericSuffix.MaxValue != numericSuffix.MaxValue)
                throw new InvalidOperationException("The numeric suffix is different.");
            _NumericSuffix = numericSuffix;
        }

        #endregion
        #region public properties

        /// <summary>
        /// This is the live collection, so callers see later additions.
        /// </summary>
        public StringCollection ScpiStringsWithAHiddenNumericSuffix
        {
            get { return _ScpiStringsWithAHiddenNumericSuffix; }
        }

        public string FullPath
        {
            get { return _MnemonicPath.ToString(); }
        }

        public string MinimumMnemonicPath
        {
            get { return _MinimumMnemonicPath.ToString(); }
        }

        #endregion
        #region overrides

        public override string ToString()
        {
            return _MnemonicPath.ToString();
        }

        #endregion
    }
    #endregion
}
