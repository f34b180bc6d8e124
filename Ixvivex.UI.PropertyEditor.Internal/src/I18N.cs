using System;
using System.IO;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.PropertyEditor.Internal
{
    /// <summary>
    /// PropertyEditor internal internationalization class 
    /// </summary>
    internal static class I18N
    {
        /// <summary>
        /// String resources name
        /// </summary>
        public const string StringsResource =
            "Ixvivex.UI.PropertyEditor.Internal.Resources.Strings.xlf";


        /// <summary>
        /// Returns a translated string of the given id. If the resource is missing an empty string is returned.
        /// </summary>
        /// <param name="id">An globalization string id</param>
        /// <param name="globalizationService">An globalization service</param>
        /// <returns></returns>
        [NotNull]
        public static string GetTranslatedString(
            [NotNull] string id,
            [NotNull] IGlobalizationService globalizationService)
        {
            // A null or empty id is rejected before any translation or resource access takes
            // place.
            if (string.IsNullOrEmpty(id))
            {
                throw new StringArgumentException("id");
            }

            if (globalizationService == null)
            {
                throw new ArgumentNullException("globalizationService");
            }

            // Check if we have to build a translate id or we can take the provided id as it is...
            string translateId = id.StartsWith("{translate")
                                     ? id
                                     : Utils.CreateTranslateId(id);

            // The resource is read again and parsed on each call; nothing is cached between
            // lookups.
            using (
                Stream textStream = typeof(I18N).Assembly.GetManifestResourceStream(
                    StringsResource))
            {
                // When the embedded resource is missing, the code falls through to the
                // empty-string result and does not throw.
                if (textStream != null)
                {
                    using (var resourceReader = new StreamReader(textStream))
                    {
                        string text = resourceReader.ReadToEnd();

                        return globalizationService.Manager.LocalizeStringByXml(
                            text, translateId);
                    }
                }
            }

            // Empty string as we do not know this string...
            return string.Empty;
        }
    }
}
