/*
 * Provides a SCPI factory object for commands that only run an action. Creating a command wraps
 * the stored callback delegate and its arguments in a CommandUIAction and builds an SAScpiCommand
 * with the stored SCPI parameters. Creating a query always throws. The properties are plain
 * storage that must be filled before a command is created.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{
    public class ImmediateAction : ScpiFactoryObject
    {
        public Delegate CallbackDelegate
        {
            get { return _CallbackDelegate; }
            set { _CallbackDelegate = value; }
        }

        public bool IsArray
        {
            get { return _IsArray; }
            set { _IsArray = value; }
        }

        public DataElement[] MethodParameters
        {
            get { return _MethodParameters; }
            set { _MethodParameters = value; }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Issue caused by the code analysis tool")]
        public ScpiParameter[] ScpiParameters
        {
            get { return _ScpiParameters; }
            set { _ScpiParameters = value; }
        }

        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification="This method is fine here.")]
        protected override Keysight.SA.Data.CdfExtensions.SAScpiCommand OnCreateScpiCommand(Keysight.SA.Data.CdfExtensions.SANumericSuffixDataElement numericSuffix)
        {
            // When there is a numeric suffix, it replaces the configured method parameters
            // entirely and becomes the callback's only argument. Without one, MethodParameters is
            // passed as it is, which may be null.
            DataElement[] methodParameters = null;
            if (numericSuffix == null)
            {
                methodParameters = _MethodParameters;
            }
            else
            {
                methodParameters = new DataElement[] { numericSuffix };
            }
            // No second argument is given to CommandUIAction; only the delegate and the chosen
            // parameters reach it.
            var action = new CommandUIAction(_CallbackDelegate, null, methodParameters);
            return new SA.Data.CdfExtensions.SAScpiCommand(this, _ScpiParameters, action);
        }

        protected override ScpiQuery OnCreateScpiQuery(Keysight.SA.Data.CdfExtensions.SANumericSuffixDataElement numericSuffix)
        {
            // Refusing queries means this factory only answers the command form of its SCPI node.
            throw new InvalidOperationException("An ImmediateAction cannot be queried.");
        }

        private Delegate _CallbackDelegate;
        private bool _IsArray;
        private DataElement[] _MethodParameters;
        private ScpiParameter[] _ScpiParameters;
    }
}
