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
    /// default node that a header may leave out.
    /// </summary>
    public class ScpiNode
    {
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
            _Mnemonic = mnemonic;
            Command = command;
            Query = query;
            CustomerVisible = true;
            string bare = mnemonic.Trim('[', ']');
            IsDefault = bare.Length != mnemonic.Length;
            Name = new ScpiName(bare.Length == 0 ? "ROOT" : bare);
        }

        /// <summary>The mnemonic without brackets, with its short and long form.</summary>
        public ScpiName Name { get; private set; }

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

        /// <summary>The child with this mnemonic, brackets left out, in any case; null when there is none.</summary>
        public ScpiNode FindChild(string mnemonic)
        {
            string bare = mnemonic.Trim('[', ']');
            foreach (ScpiNode child in _Children)
            {
                if (string.Equals(child.Name.Mnemonic, bare, StringComparison.OrdinalIgnoreCase))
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
        /// Adds a child. When a sibling has the same short form the child is still added, and an
        /// ArgumentException then reports the collision.
        /// </summary>
        public void AddChild(ScpiNode child)
        {
            ScpiNode collision = null;
            foreach (ScpiNode sibling in _Children)
            {
                if (sibling.Name.ShortForm == child.Name.ShortForm)
                    collision = sibling;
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
        /// child matches; null when the path leads nowhere. An empty path gives the root.
        /// </summary>
        public ScpiNode FindNode(string minimumPath)
        {
            if (string.IsNullOrEmpty(minimumPath))
                return Root;
            return FindNode(Root, minimumPath.Split(':'), 0);
        }

        private static ScpiNode FindNode(ScpiNode node, string[] parts, int index)
        {
            if (index == parts.Length)
                return node;
            foreach (ScpiNode child in node.Children)
            {
                if (string.Equals(child.Name.ShortForm, parts[index], StringComparison.OrdinalIgnoreCase))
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
