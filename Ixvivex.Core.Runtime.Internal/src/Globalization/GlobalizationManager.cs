/*
 * Applies XLIFF translations to runtime parts, whole XML documents and single strings. At
 * construction it asks every registered globalization provider for its XLIFF text and keeps that
 * text by provider id. The part and document methods do nothing when platform localization is off:
 * the part stays unchanged and the document is returned as given. The string lookup ignores that
 * setting and returns an empty string when it finds nothing. Each call creates a new translator,
 * which parses the supplied xlf again.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml.XPath;
using Ixvivex.Core.Runtime.Globalization;

namespace Ixvivex.Core.Runtime.Internal.Globalization
{
    internal sealed class GlobalizationManager : IGlobalizationManager
    {
        private readonly IPlatformConfiguration m_PlatformConfiguration;
        private readonly IExtensionAccessorFactory m_ExtensionAccessorFactory;
        /// <summary>
        /// Maps provider id to XLIFF text; Dictionary.Add throws ArgumentException when two
        /// providers share an id, which aborts construction.
        /// </summary>
        private readonly Dictionary<string, string> m_XliffFromProviders = new Dictionary<string, string>();

        public GlobalizationManager(IPlatformConfiguration platformConfiguration, IExtensionAccessorFactory extensionAccessorFactory)
        {
            m_PlatformConfiguration = platformConfiguration;
            m_ExtensionAccessorFactory = extensionAccessorFactory;
            // Providers are queried only here, so the dictionary reflects the providers present
            // when the manager is built.
            Initialize();
        }

        private void Initialize()
        {
            var extensionAccessor = m_ExtensionAccessorFactory.CreateExtensionAccesor("ixvivex.core.runtime.globalizationProviders");
            foreach (var provider in extensionAccessor.GetExtensionImplementations<IGlobalizationProvider>())
            {
                string xliff = provider.ProvideXliffDocument();
                m_XliffFromProviders.Add(provider.Id, xliff);
            }
        }


        /// <summary>
        /// Read from configuration on every access rather than cached.
        /// </summary>
        public bool Localize
        {
            get
            {
                return m_PlatformConfiguration.Localization.Localizable;
            }
        }

        public void LocalizeRuntimePartArrayByXml(IRuntimePart part, string xlf, string locale)
        {
            if (!Localize)
            {
                return;
            }
            
            // The part's Id is the vocable prefix; for example, part "menu" with a Localizable
            // property Label is looked up as "{translate::menu.label}". The part is changed in
            // place.
            var objectTranslator = new XliffObjectTranslator<object>(part, xlf, part.Id);
            
            objectTranslator.Translate(locale);
        }

        public string LocalizeDocumentByXml(string xml, string xlf, string locale)
        {
            if (!Localize)
            {
                return xml;
            }

            var documentTranslator = new XliffDocumentTranslator(xml, xlf);

            return documentTranslator.Translate(locale);
        }

        public string LocalizeStringByXml(string xlf, string stringId)
        {
            // Uses the current thread's UI culture name, such as "de-DE".
            return LocalizeStringByXml(xlf, stringId, CultureInfo.CurrentUICulture.Name);
        }

        public string LocalizeStringByXml(string xlf, string stringId, string locale)
        {
            // A null or empty xlf, or an unknown id, both give an empty string, so callers cannot
            // tell a missing translation from an empty one.
            if (string.IsNullOrEmpty(xlf))
            {
                return string.Empty;
            }

            var stringTranslator = new XliffStringTranslator(xlf);

            // This check is needed because Translate falls back to GetDefault, which throws
            // ArgumentException for an id with no trans-unit.
            if (!stringTranslator.HasVocable(stringId))
            {
                return string.Empty;
            }

            return stringTranslator.Translate(stringId, locale);
        }
    }
}
