/*
 * Builds an instrument-selection SCPI parameter from a list of application names. The constructor
 * seeds the identifier data element with the default name and wraps every name in a ScpiName.
 * ResolveToShortForm maps either form of a name back to its short form. A char parameter shares
 * the identifier element, while a separate string parameter starts with its own empty string
 * element.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;

using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

using Keysight.SA.Hooks;


namespace Keysight.SA.Data
{
    public class InstrumentSelectParameter : HookInstrumentSelectParameter
    {
        /// <summary>
        /// defaultApplicationIndex must be a valid index into applications, because the base
        /// initializer reads it before the body runs. Names keep their array order, so the first
        /// match wins in ResolveToShortForm.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "applications", Justification = "Issue caused by the code analysis tool")]
        public InstrumentSelectParameter(string[] applications, int defaultApplicationIndex)
            : base(new IdentifierDataElement(applications[defaultApplicationIndex]))
        {
            _Applications = new ArrayList();
            foreach (string application in applications)
            {
                var scpiName = new ScpiName(application);
                _Applications.Add(scpiName);
            }
            _CharParameter = new CharParameter(DataElement);
            _StringDataElement = new StringDataElement(string.Empty);
            _StringParameter = new Keysight.Ccl.Api.UI.Scpi.StringParameter(_StringDataElement);
        }

        /// <summary>
        /// Narrows the base element to the IdentifierDataElement that the constructor passed to the
        /// base.
        /// </summary>
        public new IdentifierDataElement DataElement
        {
            get { return (IdentifierDataElement)base.DataElement; }
        }

        public override CharParameter CharParam
        {
            get { return _CharParameter; }
        }

        public override Keysight.Ccl.Api.UI.Scpi.StringParameter StringParam
        {
            get { return _StringParameter; }
        }

        public override StringDataElement StringDataElem
        {
            get { return _StringDataElement; }
        }

        /// <summary>
        /// Compares the value exactly, including case, against the short and long form of each name
        /// in list order. An unknown value raises an InstrumentException carrying the
        /// illegal-parameter-value status 224.
        /// </summary>
        public override string ResolveToShortForm(string val)
        {
            ScpiName matchFound = null;

            foreach (ScpiName application in _Applications)
            {
                if (val == application.ShortForm || val == application.LongForm)
                {
                    matchFound = application;
                    break;
                }
            }
            if (matchFound == null)
                throw new InstrumentException(ScpiStatusNumber.execution__Illegal_parameter_value__224,
                    Resources.AsIs, string.Format("{0} is not a valid choice", val));

            // Returns the short form even when the long form matched, so callers always get one
            // spelling per application.
            return matchFound.ShortForm;
        }

        private CharParameter _CharParameter;
        private StringDataElement _StringDataElement;
        private Keysight.Ccl.Api.UI.Scpi.StringParameter _StringParameter;
        private ArrayList _Applications;
    }
}
