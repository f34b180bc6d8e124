/*
 * Looks up translated strings from an XLIFF file embedded in this assembly. Each call reads the
 * whole resource again and passes its text to the globalization manager along with a translate id.
 */
namespace Ixvivex.UI.Workbench.Internal
{
    #region Using directives

        using System;
        using System.IO;

        using Ixvivex.Core.Runtime;
        using Ixvivex.Core.Runtime.Globalization;
        using Ixvivex.Core.Utilities;

    #endregion

	internal static class I18N
	{
        #region Public fields

        /// <summary>
        /// Manifest resource name, looked up in the assembly that contains I18N.
        /// </summary>
        public const string StringsResource = "Ixvivex.UI.Workbench.Internal.Resources.Strings.xlf";

        #endregion

        #region Public methods

        [NotNull]
        public static string GetTranslatedString([NotNull] string id, [NotNull] IGlobalizationService globalizationService)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new StringArgumentException("id");
            }

            if (globalizationService == null)
            {
                throw new ArgumentNullException("globalizationService");
            }

            // Ids that already start with "{translate" are passed on as they are; any other id is
            // wrapped by Utils.CreateTranslateId first.
            string transId = id.StartsWith("{translate") ? id : Utils.CreateTranslateId(id);

            using (Stream stream = typeof(I18N).Assembly.GetManifestResourceStream(StringsResource))
            {
                if (stream != null)
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        string srcXml = reader.ReadToEnd();
                        return globalizationService.Manager.LocalizeStringByXml(srcXml, transId);
                    }
                }
            }

            // Reached only when the assembly has no resource by that name.
            return string.Empty;
        }

        #endregion
	}
}
