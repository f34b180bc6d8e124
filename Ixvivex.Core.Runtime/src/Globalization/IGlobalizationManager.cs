namespace Ixvivex.Core.Runtime.Globalization
{
    /// <summary>
    /// Translates strings, documents and runtime parts with XLIFF documents.
    /// </summary>
    public interface IGlobalizationManager
    {
        /// <summary>
        /// Gets whether localization is switched on.
        /// </summary>
        bool Localize { get; }

        void LocalizeRuntimePartArrayByXml(IRuntimePart part, string xlf, string locale);

        string LocalizeDocumentByXml(string xml, string xlf, string locale);

        string LocalizeStringByXml(string xlf, string stringId);

        string LocalizeStringByXml(string xlf, string stringId, string locale);
    }
}
