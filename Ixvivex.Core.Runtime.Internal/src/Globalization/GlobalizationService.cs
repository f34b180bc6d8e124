/*
 * Provides the globalization service and the XLIFF translators behind it. The service builds its
 * manager on first access and then reuses it. XliffStringTranslator parses one XLIFF 1.2 document
 * and answers lookups by trans-unit id: whether the id exists, its source text, and its target
 * text for a locale, falling back to the parent culture and then to the source.
 * XliffDocumentTranslator rewrites the text of every element carrying a translationId attribute.
 * XliffObjectTranslator sets string properties marked Localizable through reflection. Both
 * delegate every lookup to a string translator, and every constructor parses its input with
 * LoadXml, which throws XmlException on malformed XML.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using Ixvivex.Core.Runtime.Globalization;

namespace Ixvivex.Core.Runtime.Internal.Globalization
{
    [ServiceAttribute(typeof(IGlobalizationService), typeof(GlobalizationService), "ixvivex.core.runtime.globalizationService", "ixvivex.core.runtime.internal")]
    internal class GlobalizationService : Service, IGlobalizationService
    {
        private readonly IObjectBuilderService m_ObjectBuilderService;
        private IGlobalizationManager m_GlobalizationManager;

        public GlobalizationService(IObjectBuilderService objectBuilderService)
        {
            m_ObjectBuilderService = objectBuilderService;
        }

        public IGlobalizationManager Manager
        {
            // Built through BuildTransient on the first read, then cached in the field for later
            // reads.
            get { return m_GlobalizationManager ?? (m_GlobalizationManager = m_ObjectBuilderService.BuildTransient<IGlobalizationManager>(typeof(GlobalizationManager))); }
        }
    }

    public class XliffDocumentTranslator
    {
        private readonly string m_Xml;
        private readonly XliffStringTranslator m_StringTranslator;

        public XliffDocumentTranslator(string xml, string xlf)
        {
            m_StringTranslator = new XliffStringTranslator(xlf);
            m_Xml = xml;
        }

        public string Xml
        {
            get { return m_Xml; }
        }

        private XliffStringTranslator StringTranslator
        {
            get { return m_StringTranslator; }
        }

        public string Translate(string locale)
        {
            var xmlDocument = new XmlDocument();
            // A null resolver keeps LoadXml from resolving external resources such as DTDs or
            // external entities.
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(Xml);

            var xmlElement = xmlDocument.DocumentElement;

            if (xmlElement == null)
            {
                return string.Empty;
            }
            
            // Source language assumed when the root has no xml:lang or has an empty one.
            string xmlLang = "en-US";

            // The root's xml:lang is read as the source language and then overwritten with the
            // target locale. A root without the attribute gets none added, and the source stays
            // "en-US".
            XmlAttribute languageAttribute = xmlElement.GetAttributeNode("lang", "http://www.w3.org/XML/1998/namespace");
            if (languageAttribute != null)
            {
                if (!string.IsNullOrEmpty(languageAttribute.Value))
                {
                    xmlLang = languageAttribute.Value;
                }

                languageAttribute.Value = locale;
            }

            // The leading // searches the whole document, so nested elements with translationId
            // are included.
            var elements = xmlElement.SelectNodes("//*[@translationId]");

            if (elements != null)
            {
                foreach (XmlNode node in elements)
                {
                    string translationId = node.Attributes["translationId"].Value;
                    XmlAttribute langAttribute = node.Attributes["lang", "http://www.w3.org/XML/1998/namespace"];

                    if (langAttribute != null)
                    {
                        // Removing an element's own xml:lang lets it inherit the root's new
                        // language.
                        node.Attributes.Remove(langAttribute);
                    }

                    XPathNavigator navigator = node.CreateNavigator();

                    if (navigator == null)
                    {
                        throw new System.InvalidOperationException();
                    }

                    // Elements whose id has no trans-unit are left untouched.
                    if (StringTranslator.HasVocable(translationId))
                    {
                        // An exact, case-sensitive comparison. With source "en-US", target "de-DE"
                        // takes the translation branch, while target "en-US" writes back the XLIFF
                        // source text. "en-us" counts as different from "en-US".
                        if (xmlLang != locale)
                        {
                            string value = StringTranslator.Translate(translationId, locale);

                            if (!string.IsNullOrEmpty(value))
                            {
                                // SetValue on an element navigator replaces all of the element's
                                // content, including child elements, with this text.
                                navigator.SetValue(value);
                            }
                        }
                        else
                        {
                            string value = StringTranslator.GetDefault(translationId);
                            if (!string.IsNullOrEmpty(value))
                            {
                                navigator.SetValue(value);
                            }
                        }
                    }
                }
            }

            var stringWriter = new StringWriter();
            // Saving through a StringWriter produces an XML declaration that names UTF-16 as the
            // encoding.
            xmlDocument.Save(stringWriter);

            return stringWriter.ToString();
        }
    }

    public class XliffObjectTranslator<TTranslatable>
    {
        private readonly TTranslatable m_Translatable;
        private readonly string m_IdPrefix;
        private readonly XliffStringTranslator m_StringTranslator;

        public XliffObjectTranslator(TTranslatable translatable, string xlf, string idPrefix)
        {
            m_StringTranslator = new XliffStringTranslator(xlf);
            m_Translatable = translatable;
            m_IdPrefix = idPrefix;
        }

        public TTranslatable Translatable
        {
            get { return m_Translatable; }
        }

        public string IdPrefix
        {
            get
            {
                return m_IdPrefix;
            }
        }

        private XliffStringTranslator StringTranslator
        {
            get { return m_StringTranslator; }
        }
        
        public void Translate(string locale)
        {
            TTranslatable translatable = Translatable;

            // GetProperties() returns the public properties, and GetSetMethod() returns only
            // public setters.
            var properties = translatable.GetType().GetProperties();

            foreach (var property in properties)
            {
                var setter = property.GetSetMethod();
                var translatableAttributes = property.GetCustomAttributes(typeof(System.ComponentModel.LocalizableAttribute), true);

                // A property qualifies only if it has a public setter whose first parameter is a
                // string and it carries LocalizableAttribute, including one inherited. Only the
                // attribute's presence is checked, not its value.
                if (setter == null || setter.GetParameters()[0].ParameterType != typeof(string) || translatableAttributes.Length <= 0)
                {
                    continue;
                }

                // For example, IdPrefix "shell.menu" and property "Title" give
                // "{translate::shell.menu.title}".
                string vocableId = "{translate::" + IdPrefix + "." + property.Name.ToLowerInvariant() + "}";

                if (!StringTranslator.HasVocable(vocableId))
                {
                    continue;
                }

                string newValue = StringTranslator.Translate(vocableId, locale);

                // An empty translation keeps the property's current value instead of blanking it.
                if (string.IsNullOrEmpty(newValue))
                {
                    continue;
                }

                setter.Invoke(Translatable, new string[] { newValue });

            }

        }

    }

    public class XliffStringTranslator
    {
        private readonly XmlDocument m_XliffDocument;

        public XliffStringTranslator(string xlf)
        {
            m_XliffDocument = new XmlDocument();
            m_XliffDocument.XmlResolver = null;
            m_XliffDocument.LoadXml(xlf);
        }

        private XmlDocument XliffDocument
        {
            get
            {
                return m_XliffDocument;
            }
        }

        /// <summary>
        /// Returns the value of the first child node of the trans-unit's source element, or an
        /// empty string when that node is missing or has no value. It throws when the id has no
        /// trans-unit, which is why callers check HasVocable first.
        /// </summary>
        public string GetDefault(string id)
        {
            // Each step matches by local name and namespace URI instead of prefix, so the XLIFF
            // file may use any prefix.
            const string pattern = "/*[local-name()=\"xliff\" and namespace-uri()=\"urn:oasis:names:tc:xliff:document:1.2\"]/*[local-name()=\"file\" and namespace-uri()=\"urn:oasis:names:tc:xliff:document:1.2\"]/*[local-name()=\"body\" and namespace-uri()=\"urn:oasis:names:tc:xliff:document:1.2\"]/*[local-name()=\"trans-unit\" and namespace-uri()=\"urn:oasis:names:tc:xliff:document:1.2\" and @id=\"{0}\"]/*[local-name()=\"source\" and namespace-uri()=\"urn:oasis:names:tc:xliff:document:1.2\"]";
            
            var elem = XliffDocument.DocumentElement;
            
            if (elem == null)
            {
                return string.Empty;
            }
            
            string xpath = string.Format(pattern, id);
            // When several trans-units share the id, only the first in document order is used.
            XmlNode node = elem.SelectSingleNode(xpath);

            if (node == null)
            {
                throw new System.ArgumentException("No vocable for id " + id + " found. Check HasVocable first!");
            }

            if (node.FirstChild == null)
            {
                return string.Empty;
            }

            string value = node.FirstChild.Value;

            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            return value;
        }

        /// <summary>
        /// Lookup order is the target whose xml:lang equals targetLang, then the target for the
        /// parent culture's name, then the source via GetDefault. For example, "de-AT" tries
        /// "de-AT", then "de", then the source.
        /// </summary>
        public string Translate(string id, string targetLang)
        {
            const string pattern = "/*[local-name()=\"xliff\" and namespace-uri()=\"urn:oasis:names:tc:xliff:document:1.2\"]/*[local-name()=\"file\" and namespace-uri()=\"urn:oasis:names:tc:xliff:document:1.2\"]/*[local-name()=\"body\" and namespace-uri()=\"urn:oasis:names:tc:xliff:document:1.2\"]/*[local-name()=\"trans-unit\" and namespace-uri()=\"urn:oasis:names:tc:xliff:document:1.2\" and @id=\"{0}\"]/*[local-name()=\"target\" and namespace-uri()=\"urn:oasis:names:tc:xliff:document:1.2\" and @xml:lang=\"{1}\"]";

            var elem = XliffDocument.DocumentElement;

            if (elem == null)
            {
                return string.Empty;
            }

            string xpath = string.Format(pattern, id, targetLang);
            // The xml prefix is bound explicitly because the @xml:lang test in the pattern uses
            // it.
            var nsmgr = new XmlNamespaceManager(XliffDocument.NameTable);
            nsmgr.AddNamespace("xml", "http://www.w3.org/XML/1998/namespace");

            XmlNode node = elem.SelectSingleNode(xpath, nsmgr);

            if (node == null)
            {
                //try to find parent language
           
                System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(targetLang);

                // A neutral culture such as "de" has the invariant culture as its parent, so it
                // goes straight to the source text.
                if (culture.Parent.Equals(CultureInfo.InvariantCulture))
                {
                    return GetDefault(id);
                }

                xpath = string.Format(pattern, id, culture.Parent.Name);

                node = elem.SelectSingleNode(xpath, nsmgr);

                if (node == null)
                {
                    // Only one parent level is tried: for "zh-Hant-TW" the lookup checks "zh-Hant"
                    // but never "zh".
                    return GetDefault(id);
                }
            }

            // A target that exists but is empty returns an empty string rather than falling back
            // to the source.
            if (node.FirstChild == null)
            {
                return string.Empty;
            }

            string value = node.FirstChild.Value;

            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            return value;
        }

        /// <summary>
        /// True when any trans-unit with this id exists, whether or not it has a target for any
        /// language.
        /// </summary>
        public bool HasVocable(string id)
        {
            const string pattern = "/*[local-name()=\"xliff\" and namespace-uri()=\"urn:oasis:names:tc:xliff:document:1.2\"]/*[local-name()=\"file\" and namespace-uri()=\"urn:oasis:names:tc:xliff:document:1.2\"]/*[local-name()=\"body\" and namespace-uri()=\"urn:oasis:names:tc:xliff:document:1.2\"]/*[local-name()=\"trans-unit\" and namespace-uri()=\"urn:oasis:names:tc:xliff:document:1.2\" and @id=\"{0}\"]";

            var elem = XliffDocument.DocumentElement;

            if (elem == null)
            {
                return false;
            }

            string xpath = string.Format(pattern, id);
            XmlNode node = elem.SelectSingleNode(xpath);

            if (node != null)
            {
                return true;
            }

            return false;
        }
    }
}
