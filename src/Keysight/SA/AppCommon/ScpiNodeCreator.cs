using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI.Scpi;
using System;
using System.Text;

namespace Keysight.SA.AppCommon
{
  /// <summary>
  /// Holds everything needed to create one node, so the builder can create it lazily, possibly
  /// twice (new node or optional replacement).
  /// </summary>
  class ScpiNodeCreator
  {
    private bool _IsLeafNode = false;
    private Keysight.SA.Data.IScpiFactoryObject _ScpiFactoryObject = null;
    internal string _Mnemonic = null;
    private bool _IsCommand = false;
    private bool _IsQuery = false;
    private bool _UseMinimumAsDefault = false;
    private Keysight.SA.Data.CdfExtensions.SANumericSuffixDataElement _ScpiFactoryObjectNumericSuffix = null;
    private Keysight.SA.Data.CdfExtensions.SANumericSuffixDataElement _ScpiNodeNumericSuffix = null;
    private string _GroupName = null;

    public ScpiNodeCreator(
      bool isLeafNode,
      Keysight.SA.Data.IScpiFactoryObject scpiFactoryObject,
      string mnemonic,
      bool isCommand,
      bool isQuery,
      Keysight.SA.Data.CdfExtensions.SANumericSuffixDataElement scpiFactoryObjectNumericSuffix,
      Keysight.SA.Data.CdfExtensions.SANumericSuffixDataElement scpiNodeNumericSuffix,
      bool useMinimumAsDefault,
      string groupName)
    {
      _IsLeafNode = isLeafNode;
      _ScpiFactoryObject = scpiFactoryObject;
      _Mnemonic = mnemonic;
      _IsCommand = isCommand;
      _IsQuery = isQuery;
      _ScpiFactoryObjectNumericSuffix = scpiFactoryObjectNumericSuffix;
      _ScpiNodeNumericSuffix = scpiNodeNumericSuffix;
      _UseMinimumAsDefault = useMinimumAsDefault;
      _GroupName = groupName;
    }

    /// <summary>
    /// Replaces the <paramref name="numericSuffix" />, because we've determined an instance
    /// is exist already in the mnemonic path tree.
    /// </summary>
    /// <param name="numericSuffix">
    /// The instance to use for all places in our tree that use this numeric suffix
    /// </param>
    /// <remarks>
    /// The purpose of this is to assert that all the instances of numeric suffixes that are the "same"
    /// are actually the same instance.  However, we can't assume that the tree is created 
    /// by processing the CDF from the top down, and therefore you can't say that the first
    /// instance of a numeric suffix created is the instance you want everywhere else in
    /// the tree.  Therefore, we use this method to check.
    /// </remarks>
    public void ReplaceNumericSuffixInstance(Keysight.SA.Data.CdfExtensions.SANumericSuffixDataElement numericSuffix)
    {
      // check the ScpiFactoryObjectNumericSuffix
      // ==============
      if (_ScpiFactoryObjectNumericSuffix == null)
      {
        throw new InvalidOperationException("No numeric suffix instance to replace.");
      }
      else if ((_ScpiFactoryObjectNumericSuffix.MinValue != numericSuffix.MinValue) ||
              (_ScpiFactoryObjectNumericSuffix.MaxValue != numericSuffix.MaxValue))
      {
        throw new InvalidOperationException("The numeric suffix is different.");
      }

      // Replaced only after the range check passes; the node suffix below is still checked
      // afterwards, so a throw there leaves the first replacement in place.
      _ScpiFactoryObjectNumericSuffix = numericSuffix;


      // check the ScpiNodeNumericSuffix
      // ==============
      if (_ScpiNodeNumericSuffix == null)
      {
        throw new InvalidOperationException("No numeric suffix instance to replace.");
      }
      else if ((_ScpiNodeNumericSuffix.MinValue != numericSuffix.MinValue) ||
              (_ScpiNodeNumericSuffix.MaxValue != numericSuffix.MaxValue))
      {
        throw new InvalidOperationException("The numeric suffix is different.");
      }

      _ScpiNodeNumericSuffix = numericSuffix;
    }

    /// <summary>
    /// Leaf nodes are built by the factory object with command/query details; inner nodes are plain
    /// ScpiNodes. Any creation failure is reported and gives null.
    /// </summary>
    public ScpiNode CreateScpiNode(ErrorGenerator errorGenerator)
    {
      ScpiNode newNode = null;
      if (_IsLeafNode)
      {
        try
        {
          newNode = _ScpiFactoryObject.CreateScpiNode(_Mnemonic, _IsCommand, _IsQuery, _ScpiFactoryObjectNumericSuffix, _UseMinimumAsDefault);
        }
        catch (InvalidOperationException ioe)
        {
          errorGenerator.Error(FormatExceptionMessage(ioe));
          if (newNode == null)
          {
            return null;
          }
        }
        catch (System.ArgumentException ae)
        {
          errorGenerator.Error(FormatExceptionMessage(ae));
          if (newNode == null)
          {
            return null;
          }
        }
      }
      else
      {
        try
        {
          newNode = new ScpiNode(_Mnemonic);
        }
        catch (Exception e)
        {
          errorGenerator.Error(e.Message);
          if (newNode == null)
          {
            return null;
          }
        }
      }

      newNode.GroupName = _GroupName;
      // The node suffix, not the factory-object suffix, is stored on the node; the minimum-default
      // flag is copied onto it, changing the shared instance.
      newNode.NumericSuffix = _ScpiNodeNumericSuffix;
      if (newNode.NumericSuffix != null)
      {
        newNode.NumericSuffix.UseMinimumAsDefault = _UseMinimumAsDefault;
      }

      return newNode;
    }

    private string FormatExceptionMessage(Exception exception)
    {
      StringBuilder messageOut = new StringBuilder();
      messageOut.AppendFormat("current node: \"{0}\", command? {1}, query? {2}; ", _Mnemonic, _IsCommand, _IsQuery);
      // One trailing period is dropped so the combined message does not end with a doubled stop
      // after the prefix.
      messageOut.Append(exception.Message.EndsWith(".") ? exception.Message.Substring(0, exception.Message.Length - 1) : exception.Message);

      return messageOut.ToString();
    }

  }
}
