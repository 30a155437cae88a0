// Stand-in for the missing host framework (Keysight.Ccl): the SCPI command tree.
using System;
using System.Collections;
using System.Collections.Generic;
using Keysight.Ccl.Api.UI.UIAdapters;

namespace Keysight.Ccl.Api.UI.Scpi
{
    /// <summary>The numeric suffix of a node: its current value and its range.</summary>
    public class NumericSuffixDataElement : DataElement
    {
        public NumericSuffixDataElement(int maxValue, bool isZeroBased)
            : base(isZeroBased ? 0 : 1)
        {
            MinValue = isZeroBased ? 0 : 1;
            MaxValue = maxValue;
        }

        public int MinValue { get; private set; }

        public int MaxValue { get; private set; }

        /// <summary>True when a header that leaves the suffix out means the minimum.</summary>
        public bool UseMinimumAsDefault { get; set; }

        public override object Constrain(object value)
        {
            int number = Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
            if (number < MinValue || number > MaxValue)
                throw new InstrumentException(ScpiStatusNumber.HeaderSuffixOutOfRange);
            return number;
        }
    }

    /// <summary>What a node does when a command reaches it.</summary>
    public class ScpiCommand
    {
        public ScpiCommand(ScpiParameter[] parameters, CommandUIAction action)
        {
            Parameters = parameters ?? new ScpiParameter[0];
            Action = action;
        }

        public ScpiParameter[] Parameters { get; private set; }

        public CommandUIAction Action { get; private set; }

        /// <summary>The element that tells which suffix the command is for, or null.</summary>
        public virtual DataElement RetrieveDataElement
        {
            get { return null; }
        }

        /// <summary>False when the command is refused for the suffix, with the message and number to report.</summary>
        public virtual bool IsEnabled(int valueToCheck, out string disabledMessage, out ScpiStatusNumber disabledNumber)
        {
            disabledMessage = null;
            disabledNumber = ScpiStatusNumber.NoError;
            return true;
        }
    }

    /// <summary>What a node answers when a query reaches it.</summary>
    public class ScpiQuery
    {
        public ScpiQuery(ScpiParameter[] parameters, QueryUIAction action, params ScpiParameter[] responseParameters)
        {
            Parameters = parameters ?? new ScpiParameter[0];
            Action = action ?? QueryUIAction.Empty;
            ResponseParameters = responseParameters ?? new ScpiParameter[0];
        }

        public ScpiParameter[] Parameters { get; private set; }

        public QueryUIAction Action { get; private set; }

        public ScpiParameter[] ResponseParameters { get; private set; }
    }

    /// <summary>
    /// One mnemonic of the tree, written in SCPI case. A mnemonic in brackets ("[SENSe]") is a
    /// default node that a header may leave out; one ending in a single 1 ("HCOPy1") also answers
    /// without it and reads "HCOPy1|HCOPy".
    /// </summary>
    public class ScpiNode
    {
        private static readonly char[] Digits = "0123456789".ToCharArray();
        private readonly string _Mnemonic;
        private readonly ArrayList _Children = new ArrayList();

        public ScpiNode(string mnemonic)
            : this(mnemonic, null, null)
        {
        }

        public ScpiNode(string mnemonic, ScpiCommand command, ScpiQuery query)
        {
            if (mnemonic == null)
                throw new ArgumentNullException("mnemonic");
            int last = mnemonic.Length - 1;
            if (last > 0 && mnemonic[last] == '1' && !char.IsDigit(mnemonic[last - 1]))
                mnemonic += "|" + mnemonic.Substring(0, last);
            _Mnemonic = mnemonic;
            Command = command;
            Query = query;
            CustomerVisible = true;
            string bare = mnemonic.Trim('[', ']');
            IsDefault = bare.Length != mnemonic.Length;
        }

        public bool IsDefault { get; private set; }

        public ScpiNode Parent { get; private set; }

        public ICollection Children
        {
            get { return _Children; }
        }

        public ScpiCommand Command { get; private set; }

        public ScpiQuery Query { get; private set; }

        public NumericSuffixDataElement NumericSuffix { get; set; }

        public string GroupName { get; set; }

        public bool CustomerVisible { get; set; }

        /// <summary>The names the node answers to, without brackets: "HCOPy1", "HCOPy".</summary>
        private string[] Alternatives
        {
            get { return _Mnemonic.Trim('[', ']').Split('|'); }
        }


        /// <summary>The child with this name, brackets left out, in any case; null when there is none.</summary>
        public ScpiNode FindChild(string mnemonic)
        {
            string bare = mnemonic.Trim('[', ']');
            foreach (ScpiNode child in _Children)
            {
                if (Array.Exists(child.Alternatives, a => string.Equals(a, bare, StringComparison.OrdinalIgnoreCase)))
                    return child;
            }
            return null;
        }

        /// <summary>The child that is a default node, or null.</summary>
        public ScpiNode FindDefaultChild()
        {
            foreach (ScpiNode child in _Children)
            {
                if (child.IsDefault)
                    return child;
            }
            return null;
        }

        /// <summary>
        /// Adds a child. When a sibling answers to one of its short forms the child is still added,
        /// and an ArgumentException then reports the collision.
        /// </summary>
        public void AddChild(ScpiNode child)
        {
            ScpiNode collision = null;
            foreach (ScpiNode sibling in _Children)
            {
                foreach (string name in child.Alternatives)
                {
                    if (Array.Exists(sibling.Alternatives, a => new ScpiName(a).ShortForm == new ScpiName(name).ShortForm))
                        collision = sibling;
                }
            }
            child.Parent = this;
            _Children.Add(child);
            if (collision != null)
                throw new ArgumentException(string.Format("Ambiguous mnemonic found: '{0}'. Collides with '{1}'. New node is being added to tree.", child.FullPath, collision.FullPath));
        }

        /// <summary>Removes a child of this node.</summary>
        public void DeleteGrandchild(ScpiNode child)
        {
            _Children.Remove(child);
            child.Parent = null;
        }

        /// <summary>The mnemonics from the root, joined by ':'.</summary>
        public string FullPath
        {
            get { return Parent == null ? string.Empty : Parent.FullPath + ":" + _Mnemonic; }
        }

        public override string ToString()
        {
            return _Mnemonic;
        }

        /// <summary>True when the header mnemonic is one of its names in short or long form, in any case.</summary>
        internal bool Answers(string mnemonic)
        {
            return Array.Exists(Alternatives, a => a.Length > 0 && new ScpiName(a).Matches(mnemonic));
        }

        /// <summary>True when one of its names has this short form, digits left out ("HCOP" for "HCOPy1").</summary>
        internal bool HasShortForm(string shortForm)
        {
            return Array.Exists(Alternatives, a => string.Equals(new ScpiName(a).ShortForm.TrimEnd(Digits), shortForm, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>A tree of SCPI nodes under one root.</summary>
    public class ScpiTree
    {
        public ScpiTree()
        {
            Root = new ScpiNode(string.Empty);
        }

        public ScpiNode Root { get; private set; }

        /// <summary>
        /// Walks short forms ("FREQ:CENT") from the root, passing through default nodes where no
        /// child matches; null when the path leads nowhere or is empty.
        /// </summary>
        public ScpiNode FindNode(string minimumPath)
        {
            if (string.IsNullOrEmpty(minimumPath))
                return null;
            return FindNode(Root, minimumPath.Split(':'), 0);
        }

        private static ScpiNode FindNode(ScpiNode node, string[] parts, int index)
        {
            if (index == parts.Length)
                return node;
            foreach (ScpiNode child in node.Children)
            {
                if (child.HasShortForm(parts[index]))
                {
                    ScpiNode found = FindNode(child, parts, index + 1);
                    if (found != null)
                        return found;
                }
            }
            foreach (ScpiNode child in node.Children)
            {
                if (child.IsDefault)
                {
                    ScpiNode found = FindNode(child, parts, index);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }
    }
}
