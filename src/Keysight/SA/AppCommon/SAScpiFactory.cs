using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Text;

namespace Keysight.SA.AppCommon
{
    /// <summary>
    /// Adds SCPI strings to the assigned ScpiTree, checking beforehand that minimum paths are
    /// unique. Errors and warnings are routed according to ErrorHandling and WarningHandling.
    /// </summary>
    public class SAScpiFactory
    {
        #region class variables

        private string _BreakOnNodeString = null; // will break if this nodestring is added
        private string _GroupName = null; // every ScpiNode will have this group set
        private ScpiTree _ScpiTree;

        /// <summary>
        /// DebugSwitch sets verbosity of output. Set it to TraceWarning to get Warning messages
        /// Set it to TraceVerbose to see write my ToFile messages. 
        /// Set it to TraceInfo to see DebugSCPI output of SCpi Factory messages.
        /// Set it to Error and it will just give you Errors
        /// 
        /// DebugSwitch is a TraceSwitch which you can set in the app.config file for your executable.
        /// It is a common file to use for all .NET technologies, here's what you should put 
        /// in the configuration/system.diagnostics/switches area of this file. 
        /// 
        /// <add name="SAScpiFactory" 
        ///     value="TraceVerbose, TraceInfo, TraceWarning, or TraceError"/>
        ///     
        /// This setting above is the most verbose. there is alot of output generarted. So notice the "value" you set
        /// It's usually better to use TraceVerbose than TraceInfo.
        /// </summary>

        /// <summary>
        /// Message if the minimum paths of two nodes conflict.
        /// </summary>
        private static readonly string NonUniqueMinimumPathFormat =
            "Minimum path is not unique for:" + Environment.NewLine +
            "    Minimum path: {0}" + Environment.NewLine +
            "    Existing node path: {1}" + Environment.NewLine +
            "    New node path: {2}" + Environment.NewLine +
            "    Diverging nodes: existing {3} vs. new {4}";

        private List<Exception> _CummulativeExceptions = new List<Exception>();
        /// <summary>
        /// This path is static, so hidden-suffix strings are collected across all factory
        /// instances. It is also shared state while a string is being added.
        /// </summary>
        private static MnemonicPath _MnemonicPath = new MnemonicPath();

        #endregion
        #region public methods

        /// <summary>
        /// A failure in one table entry is reported and the loop carries on with the next entry.
        /// The table is cleared afterwards even if some entries failed.
        /// </summary>
        public void AddScpiExtender(ScpiExtender scpiExtender)
        {
            System.Diagnostics.Stopwatch scpiExtenderStopWatch = new System.Diagnostics.Stopwatch();
            scpiExtenderStopWatch.Start();

            foreach (DictionaryEntry entry in scpiExtender.ScpiTable)
            {
                try
                {
                    // get info
                    ScpiFactoryObject scpiFactoryObj = (ScpiFactoryObject)entry.Key;
                    ScpiData data = (ScpiData)entry.Value;
                    // add main scpi string
                    AddScpiFactoryObject(data._scpiString, scpiFactoryObj, data._isCommand, data._isQuery,
                        data._intentialConflict, data._useMinimumAsDefault);
                    // add any aliases
                    if (data._scpiAlias != null)
                    {
                        foreach (string aliasString in data._scpiAlias)
                        {
                            AddScpiFactoryObject(aliasString, scpiFactoryObj, data._isCommand, data._isQuery, data._intentialConflict,
                                data._useMinimumAsDefault);
                        }
                    }
                }
                catch (Exception ex)
                {
                    FireError(ex);
                }
            }
            scpiExtenderStopWatch.Stop();

            if (_DebugSwitch.TraceInfo)
            {
                Debug.WriteLine("scpiExtenderStopWatch: {0}", scpiExtenderStopWatch.Elapsed);
            }

            scpiExtender.ScpiTable.Clear();
        }

        /// <summary>
        /// Looks up the parent node associated with the SCPI subsystem path (in the ScpiTree format SCPI paths are defined in the Factory)
        /// and adds the ScpiFactoryObject as either a leaf node or a placeholder (some node in the long path).
        /// </summary>
        /// <example>
        /// Add("MEASurement:IBW", some sweepTimePlaceholderObj);
        /// </example>
        /// <param name="scpiString">The minimum long form path mnemonic to consider for finding the parent node in the ScpiTree and the node to add if it's not found.</param>
        /// <param name="scpiFactoryObject">The object associated with the leaf node at the end of the SCPI path</param>
        /// <param name="intentialConflict">if true, the default path and the minimum path for different
        /// SCPI strings can conflict.  Do not use this except for backwards compatibility where there is
        /// not other option.</param>
        /// <param name="useMinimumAsDefault">If true then prefer not to use the SCPI mnemonics that are structured
        /// for maximum human readability.  Do not use this except for compatibility -- it may behavior differently
        /// under SCPI 1999 versus SCPI 2010, whatever those may be.</param>
        public void AddScpiFactoryObject(string scpiString,
                                         IScpiFactoryObject scpiFactoryObject,
                                         bool isCommand,
                                         bool isQuery,
                                         bool intentialConflict = false,
                                         bool useMinimumAsDefault = false)
        {
            if (scpiString == _BreakOnNodeString)
            {
                Debugger.Break(); //for debugging purposes, you can set a breakpoint on a node by specifying a mnemonic 
                //string. any attempt to add to the ScpiTree with specified scpiString will break when added.
            }
            // Moves a colon that sits inside an opening bracket outside it, so "A[:B]" splits into
            // "A" and "[B]".
            string addScpiString = scpiString.Replace("[:", ":[");

            //if there is a ':' at the front of the string, get rid of it, 
            // we dont need it in our factory model.
            if (addScpiString.StartsWith(":"))
            {
                addScpiString = addScpiString.Remove(0, 1);
            }

            StringCollection summedStringCollection = new StringCollection();
            summedStringCollection.AddRange(addScpiString.Split(':'));

            ErrorGenerator errorGenerator = new ErrorGenerator(scpiString, FireError, FireWarning);
            // An intentional conflict suppresses the collision warning as well as skipping the
            // uniqueness check below.
            errorGenerator.SuppressWarning(ErrorGenerator.WarningTypeEnum.AmbiguousMnemonicCollision, intentialConflict);

            /* Check for uniqueness of the minimum path to this node.  Construct an array of mnemonic parsers and a preview
             * path that hasn't been built into the ScpiTree yet.  Assert that the minimum mnemonic path is unique.  Abort
             * the AddScpiFactoryObject() operation if the minimum path would not be unique.
             */
            MnemonicParser[] mnemonicParsers = new MnemonicParser[summedStringCollection.Count];
            // Parses and previews the whole string before touching the tree, so that a conflict is
            // found before any node is built.
            MnemonicPath previewPath = new MnemonicPath();
            previewPath.BeginMnemonicPath();

            for (int scpiSubpathI = 0; scpiSubpathI < summedStringCollection.Count; scpiSubpathI++)
            {
                MnemonicParser mnemonicParser = new MnemonicParser(errorGenerator, scpiFactoryObject);
                mnemonicParsers[scpiSubpathI] = mnemonicParser;
                mnemonicParser.ParseMnemonic(summedStringCollection[scpiSubpathI]);
                previewPath.PushMnemonic(errorGenerator, mnemonicParser);
            }
            if (!intentialConflict)
            {
                AssertUniqueMinimumPath(mnemonicParsers, previewPath, errorGenerator);
            }

            ScpiNodeBuilder scpiNodeBuilder =
                new ScpiNodeBuilder(errorGenerator, _MnemonicPath, scpiFactoryObject);
            ScpiNode parentNode = ScpiTree.Root;

            // The shared path is rebuilt part by part alongside node creation, because each node
            // receives the suffix accumulated so far.
            _MnemonicPath.BeginMnemonicPath();
            for (int scpiSubpathI = 0; scpiSubpathI < summedStringCollection.Count; scpiSubpathI++)
            {
                MnemonicParser mnemonicParser = mnemonicParsers[scpiSubpathI];
                _MnemonicPath.PushMnemonic(errorGenerator, mnemonicParser);
                bool isLastPath = scpiSubpathI == summedStringCollection.Count - 1;

                // create node creator
                ScpiNodeCreator scpiNodeCreator = new ScpiNodeCreator(
                  isLastPath,
                  scpiFactoryObject,
                  mnemonicParser.ConstructableMnemonic,
                  isCommand,
                  isQuery,
                  _MnemonicPath.NumericSuffix,
                  mnemonicParser.NumericSuffix,
                  useMinimumAsDefault,
                  _GroupName);

                ScpiNode newNode = scpiNodeBuilder.BuildScpiNode(parentNode, mnemonicParser, isLastPath, scpiNodeCreator);
                if (newNode == null)
                {//An error was encountered and the make node operation has been aborted gracefully
                    break;
                }
                parentNode = newNode;
            }
            _MnemonicPath.EndMnemonicPath();

            if (_DebugSwitch.TraceInfo)
            {
                ScpiNode returnParentNode = _ScpiTree.FindNode(_MnemonicPath.MinimumMnemonicPath);
            }
        }

        /// <summary>
        /// Assert that the minimum path to the SCPI mnemonics is unique.
        /// </summary>
        /// <param name="mnemonicParsers"></param>
        /// <param name="previewPath"></param>
        /// <param name="errorGenerator"></param>
        private void AssertUniqueMinimumPath(MnemonicParser[] mnemonicParsers, MnemonicPath previewPath, ErrorGenerator errorGenerator)
        {
            /* Check for a node with an identical minimum path.  If one exists then it need to precisely
            * match the specified path.  Any divergence is an error.  In particular, a default node is not a match
            * (regardless of value or the parent node of the default node).
            */
            ScpiNode existingNode = _ScpiTree.FindNode(previewPath.MinimumMnemonicPath);
            if (existingNode == null)
            {//No collision found in the minimum path.
                return;
            }
            List<ScpiNode> existingNodeList = GetNodeParentList(existingNode);

            //find last index of a non-optional node
            int lastNonOptionalIndex = mnemonicParsers.Length - 1;
            while (lastNonOptionalIndex >= 0 && mnemonicParsers[lastNonOptionalIndex].IsOptional)
            {
                lastNonOptionalIndex--;
            }

            //check that the leaves are the same for the existing node list and the mnenomic parser
            bool nonOptionalNodesMatch = AssertFoundNodesMatch(mnemonicParsers, previewPath, existingNodeList,
                lastNonOptionalIndex, errorGenerator);

            //check that any default (leftover in the existing node list) has an optional match
            //also force building out the rest of the existing node list if the nonOptionalNodesMatch
            if (nonOptionalNodesMatch)
            {
                AssertFinalOptionalNodesMatch(mnemonicParsers, previewPath, existingNodeList,
                    lastNonOptionalIndex, errorGenerator);
            }
        }

        /// <summary>
        /// Compares position by position. The function returns true when every part matches and the
        /// lists have the same length, or the parts past the existing list are optional; any
        /// mismatch is reported as a collision warning.
        /// </summary>
        private bool AssertFoundNodesMatch(MnemonicParser[] mnemonicParsers, MnemonicPath previewPath,
            List<ScpiNode> existingNodeList, int lastNonOptionalIndex, ErrorGenerator errorGenerator)
        {
            for (int i = 0; i < mnemonicParsers.Length; i++)
            {
                if (i >= existingNodeList.Count)
                {//there are more mnemonics than exist in the existing node list.
                    if (i <= lastNonOptionalIndex)
                    {//we reach a non-optional mnemonic before the end of the list and there is no match
                        ReportMinimumPathConflict(mnemonicParsers, previewPath, existingNodeList, i, errorGenerator);
                    }
                    return i > lastNonOptionalIndex;
                }
                if (!AreEquivalent(existingNodeList[i], mnemonicParsers[i]))
                {//both items exist in each list, but they don't match
                    ReportMinimumPathConflict(mnemonicParsers, previewPath, existingNodeList, i, errorGenerator);
                    return false;
                }
            }
            if (existingNodeList.Count > mnemonicParsers.Length)
            {//the existing node list has more nodes and the parsers are all in agreement
                ReportMinimumPathConflict(mnemonicParsers, previewPath, existingNodeList, mnemonicParsers.Length, errorGenerator);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Follows default children below the last required part, since a trailing optional part
        /// can stand for an existing default node. Any entry that is missing is added to the
        /// existing list.
        /// </summary>
        private void AssertFinalOptionalNodesMatch(MnemonicParser[] mnemonicParsers, MnemonicPath previewPath,
            List<ScpiNode> existingNodeList, int lastNonOptionalIndex, ErrorGenerator errorGenerator)
        {
            // When every part is optional, the default nodes are followed from the root.
            ScpiNode nodeToMatch = lastNonOptionalIndex < 0 ? _ScpiTree.Root : existingNodeList[lastNonOptionalIndex];
            for (int i = lastNonOptionalIndex + 1; i < mnemonicParsers.Length; i++)
            {
                nodeToMatch = nodeToMatch.FindDefaultChild();
                if (nodeToMatch == null)
                {
                    return;
                }
                if (i >= existingNodeList.Count)
                { //add the missing node to the existing node list, necessary because of implicit default nodes
                    existingNodeList.Add(nodeToMatch);
                }
                if (!AreEquivalent(nodeToMatch, mnemonicParsers[i]))
                { //both items exist in each list, but they don't match, report the error
                    ReportMinimumPathConflict(mnemonicParsers, previewPath, existingNodeList, i, errorGenerator);
                }
            }
        }

        /// <summary>
        /// Compares the names without brackets and digits, and stops at '&lt;' or '|'.
        /// </summary>
        private bool AreEquivalent(ScpiNode existingNode, MnemonicParser mnemonicParser)
        {
            string existingString = GetAlphaOnlyMnemonic(existingNode);
            string parserString = GetAlphaOnlyMnemonic(mnemonicParser);

            bool match = existingString == parserString;
            if (_DebugSwitch.TraceVerbose)
            {
                Debug.WriteLine("SCPI \"{0}\" match SCPI \"{1}\" --> {2}",
                    parserString, existingString, match.ToString());
            }
            return match;
        }

        /// <summary>
        /// Returns the path from the node below the root down to the node itself.
        /// </summary>
        private List<ScpiNode> GetNodeParentList(ScpiNode node)
        {
            List<ScpiNode> nodeList = new List<ScpiNode>();
            nodeList.Add(node);
            for (ScpiNode parentNode = node.Parent;
                 parentNode != null && parentNode != _ScpiTree.Root;
                 parentNode = parentNode.Parent)
            {
                nodeList.Insert(0, parentNode);
            }
            return nodeList;
        }

        private void ReportMinimumPathConflict(MnemonicParser[] mnemonicParsers, MnemonicPath previewPath,
             List<ScpiNode> existingNodeList, int divergingNodeIndex, ErrorGenerator errorGenerator)
        {
            string minimumPath = RecreateNodePath(existingNodeList);
            string existingNodeMnemonic = divergingNodeIndex < existingNodeList.Count ?
                GetAlphaOnlyMnemonic(existingNodeList[divergingNodeIndex], true) : "<null>";
            string mnemonicParserMnemonic = divergingNodeIndex < mnemonicParsers.Length ?
                mnemonicParsers[divergingNodeIndex].FindableMnemonic : "<null>";
            if (_DebugSwitch.TraceError)
            {
                Debug.WriteLine(NonUniqueMinimumPathFormat,
                minimumPath, RecreateNodePath(existingNodeList),
                previewPath.MinimumMnemonicPath, existingNodeMnemonic, mnemonicParserMnemonic);
            }
            errorGenerator.AmbiguousMnemonicCollisionWarning(minimumPath);
        }

        private string RecreateNodePath(List<ScpiNode> nodeList, bool includeOptional = true)
        {
            StringBuilder path = new StringBuilder();
            for (int i = 0; i < nodeList.Count; i++)
            {
                if (path.Length > 0)
                {
                    path.Append(':');
                }
                path.Append(GetAlphaOnlyMnemonic(nodeList[i], includeOptional));
            }
            // Undoes the "[:" to ":[" swap made on input, so the path reads as it was originally
            // written.
            return path.ToString().Replace(":[", "[:");
        }

        private string GetAlphaOnlyMnemonic(ScpiNode scpiNode, bool includeOptional = false)
        {
            return GetAlphaOnlyMnemonic(scpiNode.ToString(), includeOptional);
        }

        private string GetAlphaOnlyMnemonic(MnemonicParser mnemonicParser, bool includeOptional = false)
        {
            return GetAlphaOnlyMnemonic(mnemonicParser.FindableMnemonic, includeOptional);
        }
        /// <summary>
        /// Unlike ParseAbbreviation this keeps lowercase letters, so the full name is compared:
        /// "[FREQuency2]" gives "FREQuency".
        /// </summary>
        private string GetAlphaOnlyMnemonic(string mnemonic, bool includeOptional = false)
        {
            StringBuilder trimmedMnemonic = new StringBuilder();
            bool optionalMnemonic = mnemonic.StartsWith("[") && mnemonic.EndsWith("]");
            for (int i = 0; i < mnemonic.Length; i++)
            {
                char ch = mnemonic[i];
                //skip [ and ] chars.
                if (ch == '[' || ch == ']')
                    continue;
                // break when encountering digits, < or | symbols.
                if (char.IsDigit(ch) || ch == '<' || ch == '|')
                {
                    break;
                }
                trimmedMnemonic.Append(ch);
            }
            if (includeOptional && optionalMnemonic)
            {
                return "[" + trimmedMnemonic.ToString() + "]";
            }
            return trimmedMnemonic.ToString();
        }
        #endregion
        #region public properties
        public string GroupName
        {
            get { return _GroupName; }
            set { _GroupName = value; }
        }

        public static StringCollection ScpiStringsWithAHiddenNumericSuffix
        {
            get { return _MnemonicPath.ScpiStringsWithAHiddenNumericSuffix; }
        }

        public ScpiTree ScpiTree
        {
            get { return _ScpiTree; }
            set { _ScpiTree = value; }
        }

        public Exception[] CummulativeExceptions
        {
            get
            {
                lock (_CummulativeExceptions)
                {
                    return _CummulativeExceptions.ToArray();
                }
            }
        }
        public void ClearExceptions()
        {
            lock (_CummulativeExceptions)
            {
                _CummulativeExceptions.Clear();
                _WarningCount = 0;
                _ErrorCount = 0;
            }
        }
        #endregion

        #region error handling

        /// <summary>
        /// This is the function this instance will use if it needs to report and error
        /// unless the StaticErrorHandler is not null.
        /// </summary>
        public static ExceptionHandlerDelegate StaticErrorHandler;

        /// <summary>
        /// This is the function this instance will use if it needs to report and error
        /// unless the StaticErrorHandler is not null.
        /// </summary>
        public ExceptionHandlerDelegate InstanceErrorHandler;

        private int _ErrorCount = 0;

        private ExceptionHandlingEnum _ErrorHandling;

        public ExceptionHandlingEnum ErrorHandling
        {
            get { return _ErrorHandling; }
            set { _ErrorHandling = value; }
        }

        /// <summary>
        /// If ex is the same exception last recorded, it is rethrown rather than counted again when
        /// throwing is set or handling is Default. With Default, the exception is passed to the instance
        /// handler, then the static handler, and thrown only if neither exists. Otherwise each flag
        /// acts on its own, and throwing comes last.
        /// </summary>
        private void FireError(Exception ex)
        {
            lock (_CummulativeExceptions)
            {
                if (_CummulativeExceptions.Count > 0 &&
                    _CummulativeExceptions[_CummulativeExceptions.Count - 1] == ex)
                {
                    if (IsSet(_ErrorHandling, ExceptionHandlingEnum.ThrowException) ||
                        _ErrorHandling == ExceptionHandlingEnum.Default)
                    {
                        if (_DebugSwitch.TraceVerbose)
                        {
                            Debug.WriteLine(ex.Message);
                        }
                        throw ex;
                    }
                }

                _ErrorCount++;
                if (_ErrorHandling == ExceptionHandlingEnum.Default)
                {
                    _CummulativeExceptions.Add(ex);
                    if (InstanceErrorHandler != null)
                    {
                        if (_DebugSwitch.TraceVerbose)
                        {
                            Debug.WriteLine(ex.Message);
                        }
                        InstanceErrorHandler(ex);
                    }
                    else if (StaticErrorHandler != null)
                    {
                        if (_DebugSwitch.TraceVerbose)
                        {
                            Debug.WriteLine(ex.Message);
                        }
                        StaticErrorHandler(ex);
                    }
                    else
                    {
                        if (_DebugSwitch.TraceVerbose)
                        {
                            Debug.WriteLine(ex.Message);
                        }
                        throw ex;
                    }
                }
                else
                {
                    if (IsSet(_ErrorHandling, ExceptionHandlingEnum.Accumulate))
                    {
                        if (_DebugSwitch.TraceVerbose)
                        {
                            Debug.WriteLine(ex.Message);
                        }
                        _CummulativeExceptions.Add(ex);
                    }

                    if (IsSet(_ErrorHandling, ExceptionHandlingEnum.FireInstanceHandler) &&
                        InstanceErrorHandler != null)
                    {
                        if (_DebugSwitch.TraceVerbose)
                        {
                            Debug.WriteLine(ex.Message);
                        }
                        InstanceErrorHandler(ex);
                    }

                    if (IsSet(_ErrorHandling, ExceptionHandlingEnum.FireStaticHandler) &&
                        StaticErrorHandler != null)
                    {
                        if (_DebugSwitch.TraceVerbose)
                        {
                            Debug.WriteLine(ex.Message);
                        }
                        StaticErrorHandler(ex);
                    }

                    if (IsSet(_ErrorHandling, ExceptionHandlingEnum.ThrowException))
                    {
                        if (_DebugSwitch.TraceVerbose)
                        {
                            Debug.WriteLine(ex.Message);
                        }
                        throw ex;
                    }
                }
            }
        }

        #endregion

        #region warning handling

        /// <summary>
        /// This is the function this instance will use if it needs to report a warning
        /// unless the StaticWarningHandler is not null.
        /// </summary>
        public ExceptionHandlerDelegate InstanceWarningHandler;

        public static ExceptionHandlerDelegate StaticWarningHandler;
        private int _WarningCount = 0;
        private ExceptionHandlingEnum _WarningHandling;

        public ExceptionHandlingEnum WarningHandling
        {
            get { return _WarningHandling; }
            set { _WarningHandling = value; }
        }

        /// <summary>
        /// Mirrors FireError, using the warning handlers and the WarningHandling setting.
        /// </summary>
        private void FireWarning(Exception ex)
        {
            lock (_CummulativeExceptions)
            {
                if (_CummulativeExceptions.Count > 0 &&
                    _CummulativeExceptions[_CummulativeExceptions.Count - 1] == ex)
                {
                    if (IsSet(_WarningHandling, ExceptionHandlingEnum.ThrowException) ||
                        _WarningHandling == ExceptionHandlingEnum.Default)
                    {
                        if (_DebugSwitch.TraceVerbose)
                        {
                            Debug.WriteLine(ex.Message);
                        }
                        throw ex;
                    }
                }

                _WarningCount++;
                if (_WarningHandling == ExceptionHandlingEnum.Default)
                {
                    _CummulativeExceptions.Add(ex);
                    if (InstanceWarningHandler != null)
                    {
                        if (_DebugSwitch.TraceVerbose)
                        {
                            Debug.WriteLine(ex.Message);
                        }
                        InstanceWarningHandler(ex);
                    }
                    else if (StaticWarningHandler != null)
                    {
                        if (_DebugSwitch.TraceVerbose)
                        {
                            Debug.WriteLine(ex.Message);
                        }
                        StaticWarningHandler(ex);
                    }
                    else
                    {
                        if (_DebugSwitch.TraceVerbose)
                        {
                            Debug.WriteLine(ex.Message);
                        }
                        throw ex;
                    }
                }
                else
                {
                    if (IsSet(_WarningHandling, ExceptionHandlingEnum.Accumulate))
                    {
                        if (_DebugSwitch.TraceVerbose)
                        {
                            Debug.WriteLine(ex.Message);
                        }
                        _CummulativeExceptions.Add(ex);
                    }

                    if (IsSet(_WarningHandling, ExceptionHandlingEnum.FireInstanceHandler) &&
                        InstanceWarningHandler != null)
                    {
                        if (_DebugSwitch.TraceVerbose)
                        {
                            Debug.WriteLine(ex.Message);
                        }
                        InstanceWarningHandler(ex);
                    }

                    if (IsSet(_WarningHandling, ExceptionHandlingEnum.FireStaticHandler) &&
                        StaticWarningHandler != null)
                    {
                        if (_DebugSwitch.TraceVerbose)
                        {
                            Debug.WriteLine(ex.Message);
                        }
                        StaticWarningHandler(ex);
                    }

                    if (IsSet(_WarningHandling, ExceptionHandlingEnum.ThrowException))
                    {
                        if (_DebugSwitch.TraceVerbose)
                        {
                            Debug.WriteLine(ex.Message);
                        }
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// True only when every bit of the mask is set.
        /// </summary>
        private static bool IsSet(ExceptionHandlingEnum exceptionHandlingField,
            ExceptionHandlingEnum exceptionHandlingMask)
        {
            return (exceptionHandlingField & exceptionHandlingMask) == exceptionHandlingMask;
        }

        private static TraceSwitch _DebugSwitch = new TraceSwitch("SAScpiFactory", "Control debug output verbosity for SAScpiFactory instances");
        #endregion
    }
}
