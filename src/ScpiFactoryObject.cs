/*
 * Base for objects that build a SCPI node from subclass-supplied command and query factories.
 * CreateScpiNode first runs the OnCreatingScpiNode hook and then the requested factories with the
 * same numeric suffix. It then builds the node, attaches the suffix, copies CustomerVisible and
 * marks the object as having created a node. After that point the CustomerVisible setter throws.
 * Enabled raises EnabledChanged only when the value actually changes.
 */
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Data.CdfExtensions;
using System;

namespace Keysight.SA.Data
{
	public abstract class ScpiFactoryObject : IScpiFactoryObject
	{
		public bool CustomerVisible
		{
			get
			{
				return _CustomerVisible;
			}
			set
			{
				// Visibility is copied into the node only at creation, so a later change could not
				// reach it; the setter refuses instead.
				AssertScpiNodeWasNotCreated();
				_CustomerVisible = value;
			}
		}

		public event EventHandler EnabledChanged;

		protected virtual void OnEnabledChanged(EventArgs e)
		{
			if (EnabledChanged != null)
				EnabledChanged(this, EventArgs.Empty);
		}

		public virtual bool Enabled
		{
			get
			{
				return _Enabled;
			}
			set
			{
				// Setting the same value again is silent and raises no event.
				if (_Enabled != value)
				{
					_Enabled = value;
					OnEnabledChanged(EventArgs.Empty);
				}
			}
		}

		public virtual string DisabledErrorMessage
		{
			get
			{
				return _DisabledErrorMessage;
			}
			set
			{
				_DisabledErrorMessage = value;
			}
		}

		public virtual ScpiStatusNumber DisabledErrorNumber
		{
			get
			{
				return _DisabledErrorNumber;
			}
			set
			{
				_DisabledErrorNumber = value;
			}
		}

		public bool WasScpiNodeCreated
		{
			get
			{
				return _WasScpiNodeCreated;
			}
		}

		protected void AssertScpiNodeWasNotCreated()
		{
			if (WasScpiNodeCreated)
				throw new InvalidOperationException("This operation is invalid once a SCPI node has been created.");
		}

		protected abstract SAScpiCommand OnCreateScpiCommand(SANumericSuffixDataElement numericSuffix);

		protected abstract ScpiQuery OnCreateScpiQuery(SANumericSuffixDataElement numericSuffix);

		protected virtual void OnCreatingScpiNode(SANumericSuffixDataElement numericSuffix)
		{
		}

		public ScpiNode CreateScpiNode(string mnemonic, bool isCommand = true, bool isQuery = true,
			SANumericSuffixDataElement numericSuffix = null, bool useMinimumAsDefault = false)
		{
			// The hook runs before either factory method, so subclasses can prepare state from the
			// suffix first.
			OnCreatingScpiNode(numericSuffix);

			ScpiCommand scpiCommand = null;
			if (isCommand)
				scpiCommand = OnCreateScpiCommand(numericSuffix);

			ScpiQuery scpiQuery = null;
			if (isQuery)
				scpiQuery = OnCreateScpiQuery(numericSuffix);

			ScpiNode node = new ScpiNode(mnemonic, scpiCommand, scpiQuery);

			if (numericSuffix != null)
				node.NumericSuffix = numericSuffix;

			node.CustomerVisible = CustomerVisible;
			// From here on, setting CustomerVisible throws InvalidOperationException.
			_WasScpiNodeCreated = true;
			// UseMinimumAsDefault is applied only when the node ends up with a suffix; with none,
			// the argument is ignored.
			if (node.NumericSuffix != null)
				node.NumericSuffix.UseMinimumAsDefault = useMinimumAsDefault;

			return node;
		}

		private bool _CustomerVisible = true;
		private bool _Enabled = true;
		private string _DisabledErrorMessage = string.Empty;
		private ScpiStatusNumber _DisabledErrorNumber = ScpiStatusNumber.ExecClrTabError;	// -221
		private bool _WasScpiNodeCreated;
	}
}
