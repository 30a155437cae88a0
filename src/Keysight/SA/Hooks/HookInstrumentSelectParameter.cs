using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Hooks
{
    /// <summary>
    /// Selects an application by name, given as character data or as a quoted string, in its
    /// short or long form; the value kept is the short form.
    /// </summary>
    public abstract class HookInstrumentSelectParameter : ScpiParameter
    {
        protected HookInstrumentSelectParameter(IdentifierDataElement dataElement)
            : base(dataElement)
        {
        }

        public abstract CharParameter CharParam { get; }

        public abstract StringParameter StringParam { get; }

        public abstract StringDataElement StringDataElem { get; }

        /// <summary>
        /// The short form of a short or long application name; throws for any other name.
        /// </summary>
        public abstract string ResolveToShortForm(string val);

        public override object ParseToken(string token)
        {
            string text = token.Trim();
            string name = StringParam.IsValidFirstChar(text.Length > 0 ? text[0] : ' ')
                ? (string)StringParam.ParseToken(text)
                : (string)CharParam.ParseToken(text);
            return ResolveToShortForm(name.ToUpperInvariant());
        }

        public override string FormatResponse(object value)
        {
            return CharParam.FormatResponse(new ScpiName((string)value).ShortForm);
        }
    }
}
