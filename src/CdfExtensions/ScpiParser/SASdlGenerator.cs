using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.Reflection.Emit;
using System.Reflection;


using Keysight.Ccl.Api.Framework;
using Keysight.Ccl.Api.UI.Scpi;
using System.Text.RegularExpressions;

namespace Keysight.SA.Data.CdfExtensions.ScpiParser
{
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    internal class SASdlGenerator : ISdlGeneratorExtensionsParameterResponse, ISdlGeneratorExtensionsSemantic
    {
        /// <summary>
        /// This one name is written both as a semanticType value and as the EnumRef target for
        /// boolean parameters, so the three uses stay in step.
        /// </summary>
        private const string DefaultBooleanEnumName = "Boolean";

        /// <summary>
        /// Hook to generate "semanticType" attribute for parameters
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="scpiParameter"></param>
        /// <param name="isParam"></param>
        /// <returns></returns>
        public bool GetSemanticTypeExtension(XmlElement parentNode, ScpiParameter scpiParameter, bool isParam)
        {
            // The attribute is created up front but is appended only when a branch matches, so an
            // unmatched parameter leaves the node untouched.
            XmlAttribute attr = parentNode.OwnerDocument.CreateAttribute("semanticType");
            // Branch order matters if one of these parameter types derives from another, because
            // the first match wins. Keep it the same as in the two type-definition hooks.
            if (scpiParameter is EnumBoolScpiParameter)
            {
                attr.Value = DefaultBooleanEnumName;
                parentNode.Attributes.Append(attr);
                return true;
            }
            else if (scpiParameter is InstrumentSelectParameter)
            {
                attr.Value = "String";
                parentNode.Attributes.Append(attr);
                return true;
            }
            else if (scpiParameter is ListPowerParameter)
            {
                attr.Value = "1-D Array";
                parentNode.Attributes.Append(attr);
                return true;
            }
            else if (scpiParameter is QuantityOffParameter)
            {
                attr.Value = "Real";
                parentNode.Attributes.Append(attr);
                return true;
            }
            else if (scpiParameter is SALatchValueParameter)
            {
                attr.Value = "Long Integer";
                parentNode.Attributes.Append(attr);
                return true;
            }
            else if (scpiParameter is SAScpiEnumParameter)
            {
                attr.Value = "String";
                parentNode.Attributes.Append(attr);
                return true;
            }

            // Returning false lets the default generator supply the semantic type.
            return false;            
        }

        /// <summary>
        /// Hook to generate the SDL response type definition for a parameter
        /// </summary>
        /// <param name="generator"></param>
        /// <param name="parentNode">The NewMessageType XmlElement where we should add our hook generated code.</param>
        /// <param name="scpiParameter">The ScpiParameter for which our hook code is being
        /// generated.</param>
        /// <param name="parameterTypeName"></param>
        /// <returns>True if the hook generated code, else false.  If false, the default SdlGenerator code will provide 
        /// the Sdl code.</returns>
        public bool GenerateResponseTypeDefinitionExtension(ISdlGenerator generator, XmlElement parentNode, ScpiParameter scpiParameter,
                                                            string parameterTypeName)
        {
            // The response side uses NR1Numeric for booleans, while the parameter side accepts
            // both Character and DecimalNumeric forms.
            if (scpiParameter is EnumBoolScpiParameter)
            {
                // Boolean ->
                // <NR1Numeric><EnumRef name="Boolean"/></NR1Numeric>
                XmlElement nr1Numeric = parentNode.OwnerDocument.CreateElement("NR1Numeric", parentNode.NamespaceURI);
                parentNode.AppendChild(nr1Numeric);

                XmlElement enumRef = parentNode.OwnerDocument.CreateElement("EnumRef", parentNode.NamespaceURI);
                nr1Numeric.AppendChild(enumRef);
                XmlAttribute enumRefName = parentNode.OwnerDocument.CreateAttribute("name");
                enumRefName.Value = DefaultBooleanEnumName;
                enumRef.Attributes.Append(enumRefName);

                return true;   // hook generated code, so don't let normal code also generate code.
            }
            else if (scpiParameter is InstrumentSelectParameter)
            {
                // Instrument Select -> String
                // <String/>
                
                XmlElement stringElement = parentNode.OwnerDocument.CreateElement("String", parentNode.NamespaceURI);
                parentNode.AppendChild(stringElement);

                return true;   // hook generated code, so don't let normal code also generate code.
            }
            else if (scpiParameter is ListPowerParameter)
            {
                // ListPowerParameter -> DefiniteLengthArbitraryBlock
                // <DefiniteLengthArbitraryBlock/>

                XmlElement dlabElement = parentNode.OwnerDocument.CreateElement("DefiniteLengthArbitraryBlock", parentNode.NamespaceURI);
                parentNode.AppendChild(dlabElement);

                return true;   // hook generated code, so don't let normal code also generate code.
            }
            else if (scpiParameter is QuantityOffParameter)
            {
                // QuantityOffParameter -> NR3Numeric
                // <NR3Numeric/>
                XmlElement nr3Numeric = parentNode.OwnerDocument.CreateElement("NR3Numeric", parentNode.NamespaceURI);
                parentNode.AppendChild(nr3Numeric);

                return true;   // hook generated code, so don't let normal code also generate code.
            }
            else if (scpiParameter is SALatchValueParameter)
            {
                // Latch values come back as HexadecimalNumeric but are sent as NonDecimalNumeric,
                // so the two hooks differ here on purpose.
                XmlElement hexaNumericElement = parentNode.OwnerDocument.CreateElement("HexadecimalNumeric", parentNode.NamespaceURI);
                parentNode.AppendChild(hexaNumericElement);

                return true;   // hook generated code, so don't let normal code also generate code.

            }
            else if (scpiParameter is SAScpiEnumParameter)
            {
                SAScpiEnumParameter saScpiParameter = scpiParameter as SAScpiEnumParameter;

                // Character -> EnumRef
                // <Character><EnumRef name="enumName"/></Character>
                XmlElement characterElement = parentNode.OwnerDocument.CreateElement("Character", parentNode.NamespaceURI);
                parentNode.AppendChild(characterElement);

                XmlElement enumRef = parentNode.OwnerDocument.CreateElement("EnumRef", parentNode.NamespaceURI);
                characterElement.AppendChild(enumRef);
                XmlAttribute enumRefName = parentNode.OwnerDocument.CreateAttribute("name");
                // This call also registers a global Enum definition, so each response type for an
                // SAScpiEnumParameter adds one "_type" enum to the generator.
                enumRefName.Value = GenerateScpiEnumDefinition(generator, parentNode, saScpiParameter, parameterTypeName);
                enumRef.Attributes.Append(enumRefName);
                
                return true;
            }

            // Note: Any hook displayNames not handled here will be handled by regular driver processing.
            return false;
        }

        /// <summary>
        /// Hook to generate the SDL parameter type definition for a parameter
        /// </summary>
        /// <param name="generator"></param>
        /// <param name="parentNode">The NewMessageType XmlElement where we should add our hook generated code.</param>
        /// <param name="scpiParameter">The ScpiParameter for which our hook code is being
        /// generated.</param>
        /// <param name="parameterTypeName">The generated name for the parameter type.</param>
        /// <returns>True if the hook generated code, else false.  If false, the Driver Tool SdlGenerator code will provide the Sdl code.</returns>
        public bool GenerateParameterTypeDefinitionExtension(ISdlGenerator generator, XmlElement parentNode, ScpiParameter scpiParameter,
                                                             string parameterTypeName)
        {
            // Two accepted forms are emitted, character and numeric, and both refer to the same
            // Boolean enum.
            if (scpiParameter is EnumBoolScpiParameter)
            {
                // Boolean ->
                //<Character><EnumRef name="Boolean"/></Character>
                //<DecimalNumeric><EnumRef name="Boolean"/></DecimalNumeric>

                XmlElement characterElement = parentNode.OwnerDocument.CreateElement("Character", parentNode.NamespaceURI);
                parentNode.AppendChild(characterElement);

                XmlElement enumRef1 = parentNode.OwnerDocument.CreateElement("EnumRef", parentNode.NamespaceURI);
                characterElement.AppendChild(enumRef1);
                XmlAttribute enumRef1Name = parentNode.OwnerDocument.CreateAttribute("name");
                enumRef1Name.Value = DefaultBooleanEnumName;
                enumRef1.Attributes.Append(enumRef1Name);

                XmlElement decimalNumeric = parentNode.OwnerDocument.CreateElement("DecimalNumeric", parentNode.NamespaceURI);
                parentNode.AppendChild(decimalNumeric);

                XmlElement enumRef2 = parentNode.OwnerDocument.CreateElement("EnumRef", parentNode.NamespaceURI);
                decimalNumeric.AppendChild(enumRef2);
                XmlAttribute enumRef2Name = parentNode.OwnerDocument.CreateAttribute("name");
                enumRef2Name.Value = DefaultBooleanEnumName;
                enumRef2.Attributes.Append(enumRef2Name);

                return true;  // hook generated code, so don't let normal code also generate code.                
            }
            else if (scpiParameter is InstrumentSelectParameter)
            {
                // Instrument Select -> String
                // <String/>
                
                XmlElement stringElement = parentNode.OwnerDocument.CreateElement("String", parentNode.NamespaceURI);
                parentNode.AppendChild(stringElement);

                return true;  // hook generated code, so don't let normal code also generate code.
            }
            else if (scpiParameter is ListPowerParameter)
            {
                // ListPowerParameter -> ArbitraryBlock
                // <ArbitraryBlock/>

                XmlElement blockElement = parentNode.OwnerDocument.CreateElement("ArbitraryBlock", parentNode.NamespaceURI);
                parentNode.AppendChild(blockElement);

                return true;  // hook generated code, so don't let normal code also generate code.
            }
            else if (scpiParameter is QuantityOffParameter)
            {
                // QuantityOffParameter -> DecimalNumeric
                // <DecimalNumeric/>
                XmlElement decimalNumeric = parentNode.OwnerDocument.CreateElement("DecimalNumeric", parentNode.NamespaceURI);
                parentNode.AppendChild(decimalNumeric);

                return true;  // hook generated code, so don't let normal code also generate code.
            }
            else if (scpiParameter is SALatchValueParameter)
            {
                // The parameter side uses NonDecimalNumeric, while the response hook emits
                // HexadecimalNumeric.
                XmlElement hexaNumericElement = parentNode.OwnerDocument.CreateElement("NonDecimalNumeric", parentNode.NamespaceURI);
                parentNode.AppendChild(hexaNumericElement);

                return true;   // hook generated code, so don't let normal code also generate code.

            }
            else if (scpiParameter is SAScpiEnumParameter)
            {
                SAScpiEnumParameter saScpiParameter = scpiParameter as SAScpiEnumParameter;
                // Character -> EnumRef
                // <Character><EnumRef name="enumName"/></Character>
                XmlElement characterElement = parentNode.OwnerDocument.CreateElement("Character", parentNode.NamespaceURI);
                parentNode.AppendChild(characterElement);

                XmlElement enumRef = parentNode.OwnerDocument.CreateElement("EnumRef", parentNode.NamespaceURI);
                characterElement.AppendChild(enumRef);
                XmlAttribute enumRefName = parentNode.OwnerDocument.CreateAttribute("name");
                // This is called by both the parameter and response hooks with the same
                // parameterTypeName, so the same enum name can be registered twice if both hooks
                // run for one type.
                enumRefName.Value = GenerateScpiEnumDefinition(generator, parentNode, saScpiParameter, parameterTypeName);
                enumRef.Attributes.Append(enumRefName);

                return true;
            }

            //Note: Any hook types not handled here will be handled by regular driver processing.
            return false;

        }

        /// <summary>
        /// Builds one Enum element from NamesToIntHashtable. Mnemonics that map to the same value
        /// collapse into a single Member: the longest name becomes the mnemonic and the rest go
        /// into a space-separated aliases list. Returns the enum name for the EnumRef.
        /// </summary>
        private string GenerateScpiEnumDefinition(ISdlGenerator generator, XmlElement parentNode, SAScpiEnumParameter scpiParameter, string parameterTypeName)
        {
            // we need to create new enum, from the SCPI parameter
            Dictionary<object, XmlElement> memberElements = new Dictionary<object, XmlElement>();

            // For example, a parameterTypeName of "Mode" gives the enum name "Mode_type".
            string enumName = parameterTypeName + "_type";

            XmlElement enumElement = parentNode.OwnerDocument.CreateElement("Enum", parentNode.NamespaceURI);
            XmlAttribute enumAttribute = parentNode.OwnerDocument.CreateAttribute("name");
            enumAttribute.Value = enumName;
            enumElement.Attributes.Append(enumAttribute);

            // Hashtable key order is not defined, so member order and which equal-length name wins
            // can differ between runs.
            foreach (string mnemonic in scpiParameter.NamesToIntHashtable.Keys)
            {
                object curEnumValue = scpiParameter.NamesToIntHashtable[mnemonic];

                XmlElement memberElement;
                if (!memberElements.TryGetValue(curEnumValue, out memberElement))
                {
                    // First entry for this enum value
                    // create mnemonic
                    memberElement = parentNode.OwnerDocument.CreateElement("Member", parentNode.NamespaceURI);
                    enumElement.AppendChild(memberElement);
                    XmlAttribute mnemonicAttribute = parentNode.OwnerDocument.CreateAttribute("mnemonic");
                    mnemonicAttribute.Value = MnemonicWithCompliantCapitalization(mnemonic);
                    memberElement.Attributes.Append(mnemonicAttribute);
                    XmlAttribute valueAttribute = parentNode.OwnerDocument.CreateAttribute("value");
                    valueAttribute.Value = curEnumValue.ToString();
                    memberElement.Attributes.Append(valueAttribute);
                   
                    // cache off enum value to xml element
                    memberElements[curEnumValue] = memberElement;
                }
                else
                {
                    string currentMnemonic = memberElement.GetAttribute("mnemonic");
                    string additionalMnemonic = mnemonic;

                    // pick longest name, store mnemonic
                    if (mnemonic.Length > currentMnemonic.Length)
                    {
                        // keep the longest Mnemonic around 
                        XmlAttribute mnemonicAttribute = memberElement.GetAttributeNode("mnemonic");
                        mnemonicAttribute.Value = MnemonicWithCompliantCapitalization(mnemonic);
                        // The displaced name is stored as typed, without the capitalization
                        // applied to the main mnemonic.
                        additionalMnemonic = currentMnemonic;
                    }

                    // add other aliases

                    string otherMnemonics;
                    XmlAttribute aliasAttribute = memberElement.GetAttributeNode("aliases");
                    if (aliasAttribute == null)
                    {
                        // create new XmlAttribute
                        aliasAttribute = parentNode.OwnerDocument.CreateAttribute("aliases");                            
                        otherMnemonics = "";
                    }
                    else
                    {
                        // grab existing string from existing XmlAttribute
                        otherMnemonics = memberElement.GetAttribute("aliases");
                        otherMnemonics += " ";   // add a space.      
                        // Removing and re-appending the attribute keeps it last among the member's
                        // attributes.
                        memberElement.RemoveAttribute("aliases");  // move the alias to the end of the list by deleting (and later adding)
                    }
                    otherMnemonics += additionalMnemonic;
                    aliasAttribute.Value = otherMnemonics;
                    memberElement.Attributes.Append(aliasAttribute);
                }
            }

            // The enum is registered globally and not under parentNode, so an EnumRef can point at
            // it from anywhere.
            generator.AddGlobalDefinition(enumElement);

           return enumName;
        }

        /// <summary>
        /// Produces the SCPI long/short-form casing. For example, "FREQUENCY" (fourth character Q
        /// is not a vowel) becomes "FREQuency", and "AVERAGE" (fourth character R) becomes
        /// "AVERage". "POWER" has E as its fourth character, so it becomes "POWer".
        /// </summary>
        private static string MnemonicWithCompliantCapitalization(string mnemonic)
        {
            string result = string.Empty;

            if (mnemonic == null)
                return result;

            if (mnemonic.Length == 0)
                return result;

            // Mnemonics of four or fewer characters are treated as wholly short form and are fully
            // uppercased.
            if (mnemonic.Length <= 4)
            {
                // upper case short mnemonics
                result = mnemonic.ToUpper();
            }
            else
            {
                // if 4th character is a vowel, then mnemonic displayed with 3 uppercase letters + lowercase remainder
                // if 4th character is a consonant, then mnemonic displayed with 4 uppercase letters + lowercase remainder

                char fourthCharacter = mnemonic[3];
                // The length is at least 5 here, so both Substring calls stay in range.
                int indexOfLowerCasePart = 4;  // start by assuming 4th character is 4th in list
                // use a regular expression to determine if our 4th character is a vowel.
                Regex vowels = new Regex(@"[aeouiAEOUI]");
                if (vowels.IsMatch(fourthCharacter.ToString()))
                {
                    // vowels move our split location down by one
                    indexOfLowerCasePart--;
                }

                // upper case the first part of the mnemonic, and lower case the remainder
                string firstPart = mnemonic.Substring(0, indexOfLowerCasePart);
                string remainingPart = mnemonic.Substring(indexOfLowerCasePart);
                result = firstPart.ToUpper() + remainingPart.ToLower();
            }

            return result;
        }

    }
}
