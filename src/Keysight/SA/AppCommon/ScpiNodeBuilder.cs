using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Data.CdfExtensions;
using System;
using System.Collections;
using System.Text;

namespace Keysight.SA.AppCommon
{
  /// <summary>
  /// This class groups functions related to the
  /// construction of SCPI nodes.  
  /// </summary>
  class ScpiNodeBuilder
  {
    private ErrorGenerator _ErrorGenerator;
    private MnemonicPath _MnemonicPath;
    private Keysight.SA.Data.IScpiFactoryObject _ScpiFactoryObject = null;

    public ScpiNodeBuilder(
      ErrorGenerator errorGenerator,
      MnemonicPath mnemonicPath,
      Keysight.SA.Data.IScpiFactoryObject scpiFactoryObject)
    {
      _ErrorGenerator = errorGenerator;
      _MnemonicPath = mnemonicPath;
      _ScpiFactoryObject = scpiFactoryObject;
    }

    /// <summary>
    /// See if our numeric suffix is consistent with the existing node (and warn if necessary)
    /// </summary>
    /// <param name="mnemonic"></param>
    /// <param name="existingNode"></param>
    private void AssertConsistentNumericSuffix(MnemonicParser mnemonic, ScpiNode existingNode)
    {
      // Hidden suffixes written as "<>" let a node be shared between forms with and without a
      // visible suffix; only a mismatch not covered by that notation is reported.
      bool existingHasNumericSuffix = (existingNode.NumericSuffix == null) ? false : true;
      bool newHasNumericSuffix = (mnemonic.NumericSuffix == null) ? false : true;

      //existing node has/does-not-have, the new does-not-have/has, so some kind of error is indicated
      if (existingHasNumericSuffix || newHasNumericSuffix)
      {
        if (!existingHasNumericSuffix && newHasNumericSuffix)
        {
          if (!_MnemonicPath.IsNodeRegisteredAsHiddenNumericSuffix)
          {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("The node \"{0}\" already exists in the SCPI tree without a numeric suffix, but this SCPI string specifies a numeric suffix for the same node.  ", mnemonic.FindableMnemonic);
            sb.Append("Use the notation \"<>\" to indicate a hidden numeric suffix");

            _ErrorGenerator.Error(sb.ToString());
            return; // exit, no need to warn about numeric suffix ranges (below).
          }
        }
        else if (existingHasNumericSuffix && !newHasNumericSuffix)
        {
          if (!mnemonic.HasHiddenNumericSuffix)
          {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("The node \"{0}\" already exists in the SCPI tree with a numeric suffix, but this SCPI string does not specify a numeric suffix for the same node.  ", mnemonic.FindableMnemonic);
            sb.Append("Use the notation \"<>\" to indicate a hidden numeric suffix");

            _ErrorGenerator.Error(sb.ToString());
            return; // exit, no need to warn about numeric suffix ranges (below).
          }
        }
        else /*  if (existingHasNumericSuffix && newHasNumericSuffix)  */
        {
          // Both sides have a suffix here, so only the ranges can clash; matching ranges pass
          // silently.
          if ((existingNode.NumericSuffix.MinValue != mnemonic.NumericSuffix.MinValue) ||
                (existingNode.NumericSuffix.MaxValue != mnemonic.NumericSuffix.MaxValue))
          {
            _ErrorGenerator.Error("This node is attempting to redefine an existing numeric suffix range");
          }
        }
      }
    }

    public void AssertConsistentOptional(string mnemonic, ScpiNode existingNode)
    {
      var actualString = existingNode.ToString();
      var desiredString = mnemonic;

      //if the mnemonic is in a pair, we need to compare two strings, can't just compare against the mnemonic as provided *******
      //example appearing in the precompiled code creation... trying to create :HCOPy 1 when should have been :HCOPy1|:HCOPy
      if ((mnemonic.EndsWith("1", StringComparison.Ordinal)) && (mnemonic.Length > 1) && (!char.IsDigit(mnemonic[mnemonic.Length - 2])))
      {
        //Make a string of the two variants we know should be options of  value 1, and then we will do the compare against that. 
        desiredString = mnemonic + "|" + mnemonic.Substring(0, mnemonic.Length - 1);
      }

      if (actualString != desiredString)
      {
        // build the path of the "actual" node and prepare an exception
        var actualNodeInTree = existingNode;
        var actualNodePathBuilder = new StringBuilder();
        // Walks up to, but not including, the root, prefixing each mnemonic with ':' unless it
        // starts with '*' (common commands carry no colon).
        while (actualNodeInTree.Parent != null)
        {
          actualNodePathBuilder.Insert(0, actualNodeInTree.ToString());
          if (actualNodePathBuilder[0] != '*')
          {
            actualNodePathBuilder.Insert(0, ':');
          }

          actualNodeInTree = actualNodeInTree.Parent;
        }

        var message = string.Format("Inconsistent mnemonics, new node '{0}' is not the same as existing node '{1}'", mnemonic, actualNodePathBuilder.ToString());
        // Unlike the suffix checks, which only report, a mnemonic mismatch aborts with an
        // exception.
        throw new System.ArgumentException(message, "mnemonic");
      }
    }

    /// <remarks>
    /// The message is 
    /// to add a node to the parent, and then as we build the command or command+query
    /// nodes, some of those are optional.  Kind of complicated, but it works fine.  
    /// </remarks>
    public ScpiNode BuildScpiNode(
      ScpiNode parentNode,
      MnemonicParser mnemonic,
      bool newNodeIsLeafNode,
      ScpiNodeCreator newNodeCreator)
    {
      // An existing child is reused; only a missing one is created, and a creation failure yields
      // null so the caller stops descending.
      ScpiNode currentNode = parentNode.FindChild(mnemonic.FindableMnemonic);

      if (currentNode == null)
      {
        currentNode = newNodeCreator.CreateScpiNode(_ErrorGenerator);
        if (currentNode == null)
        {
          return null;
        }

        try
        {
          parentNode.AddChild(currentNode);
        }
        catch (System.ArgumentException ae)
        {
          HandleException(ae);
        }
      }
      else
      {
        // Validation runs before any suffix substitution, so mismatches are reported against the
        // original instances.
        bool makeOptional = ValidateMnemonic(mnemonic, newNodeCreator._Mnemonic, currentNode, newNodeIsLeafNode);


        // take care of scenario where the (un-executed) body of the 
        // ScpiFactoryAttribute doesn't specify anything, but the Child GetCommand 
        // method specifies a numeric suffix if one exists, then replace with the numeric suffix        
        if ((currentNode.NumericSuffix != null) && (mnemonic.NumericSuffix != null))
        {
          // Points the path and creator at the tree's existing suffix instance so all uses of the
          // same suffix share one object; ReplaceNumericSuffixInstance throws if the creator holds
          // none or a different range.
          SANumericSuffixDataElement suffixToUse = (SANumericSuffixDataElement)currentNode.NumericSuffix;
          _MnemonicPath.ReplaceNumericSuffixInstance(suffixToUse);
          newNodeCreator.ReplaceNumericSuffixInstance(suffixToUse);
        }

        if ((currentNode.NumericSuffix == null) && (mnemonic.NumericSuffix != null))
        {
          currentNode.NumericSuffix = mnemonic.NumericSuffix;
        }

        // make the format {*|osc&lt;n&gt;} or {trace&lt;n&gt;|trace&lt;n&gt;?}
        // node optional, and chop off first ':' if necessary
        if (makeOptional)
        {
          ScpiNode optionalParent = newNodeCreator.CreateScpiNode(_ErrorGenerator);
          if (optionalParent == null)
          {
            return null;
          }

          // Copied first because the loop removes children from the collection it would otherwise
          // be iterating.
          ArrayList children = new ArrayList(currentNode.Children);
          foreach (ScpiNode child in children)
          {
            currentNode.DeleteGrandchild(child);
            try
            {
              optionalParent.AddChild(child);
            }
            catch (System.ArgumentException ae)
            {
              HandleException(ae);
            }
          }

          parentNode.DeleteGrandchild(currentNode);
          try
          {
            parentNode.AddChild(optionalParent);
          }
          catch (System.ArgumentException ae)
          {
            HandleException(ae);
          }
          currentNode = optionalParent;
        }
      }

      return currentNode;
    }

    /// <summary>
    /// Known warning texts are downgraded to warnings; anything else is reported as an error, and
    /// building continues either way.
    /// </summary>
    private void HandleException(System.ArgumentException ae)
    {
      var warningType = _ErrorGenerator.GetKnownWarningType(ae.Message);
      if (warningType != ErrorGenerator.WarningTypeEnum.Unknown)
      {
        _ErrorGenerator.Warning(warningType, ae);
      }
      else
      {
        _ErrorGenerator.Error(ae.Message);
      }
    }

    // validate a mnemonic for consistent format within tree, and give warnings 
    // as appropriate
    public bool ValidateMnemonic(MnemonicParser mnemonic, string fullMnemonic, ScpiNode existingNode, bool newNodeIsLeafNode)
    {
      AssertConsistentNumericSuffix(mnemonic, existingNode);
      AssertConsistentOptional(fullMnemonic, existingNode);

      bool makeOptional;

      // Reaching an existing node as a leaf always makes it optional; a command or query already
      // attached is reported as a duplicate.
      if (newNodeIsLeafNode)
      {
        // the leaf node has already been added
        if ((existingNode.Command != null) || (existingNode.Query != null))
        {
          _ErrorGenerator.Error("This node has already been added");
        }

        makeOptional = true;
      }
      else
      {
        makeOptional = false;
      }

      return makeOptional;
    }



  }
}
