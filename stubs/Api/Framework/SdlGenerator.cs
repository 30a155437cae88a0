// Stand-in for the missing host framework (Keysight.Ccl): the hooks of the SCPI description (SDL) generator.
// The host's generator itself is not rebuilt; SdlDocument only keeps the global definitions it is given.
using System.Xml;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.Ccl.Api.Framework
{
    /// <summary>The generator an extension writes global definitions into.</summary>
    public interface ISdlGenerator
    {
        void AddGlobalDefinition(XmlElement definition);
    }

    /// <summary>An extension that describes the semantic type of parameters it knows.</summary>
    public interface ISdlGeneratorExtensionsSemantic
    {
        bool GetSemanticTypeExtension(XmlElement parentNode, ScpiParameter scpiParameter, bool isParam);
    }

    /// <summary>An extension that writes the parameter and response types of parameters it knows.</summary>
    public interface ISdlGeneratorExtensionsParameterResponse
    {
        bool GenerateResponseTypeDefinitionExtension(ISdlGenerator generator, XmlElement parentNode, ScpiParameter scpiParameter, string parameterTypeName);

        bool GenerateParameterTypeDefinitionExtension(ISdlGenerator generator, XmlElement parentNode, ScpiParameter scpiParameter, string parameterTypeName);
    }

    /// <summary>
    /// Keeps an SDL document whose GlobalDefinitions element collects the definitions it is given;
    /// a second definition with the name of an earlier one replaces it.
    /// </summary>
    public class SdlDocument : ISdlGenerator
    {
        public SdlDocument()
        {
            Document = new XmlDocument();
            XmlElement root = Document.CreateElement("SDL");
            Document.AppendChild(root);
            GlobalDefinitions = Document.CreateElement("GlobalDefinitions");
            root.AppendChild(GlobalDefinitions);
        }

        public XmlDocument Document { get; private set; }

        public XmlElement GlobalDefinitions { get; private set; }

        public void AddGlobalDefinition(XmlElement definition)
        {
            XmlNode imported = definition.OwnerDocument == Document ? definition : Document.ImportNode(definition, true);
            string name = definition.GetAttribute("name");
            foreach (XmlNode existing in GlobalDefinitions.ChildNodes)
            {
                XmlElement element = existing as XmlElement;
                if (element != null && name.Length > 0 && element.Name == definition.Name && element.GetAttribute("name") == name)
                {
                    GlobalDefinitions.ReplaceChild(imported, element);
                    return;
                }
            }
            GlobalDefinitions.AppendChild(imported);
        }
    }
}
