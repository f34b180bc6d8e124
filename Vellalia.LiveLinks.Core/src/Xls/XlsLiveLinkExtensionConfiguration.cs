using Vellalia.LiveLinks.Advanced;

namespace Vellalia.LiveLinks.Xls
{
    /// <summary>
    /// Registers an extension for spreadsheet sources by the assembly-qualified name of its
    /// <see cref="XlsExtension"/>.
    /// </summary>
    public class XlsLiveLinkExtensionConfiguration : LiveLinkExtensionConfiguration
    {
        public XlsLiveLinkExtensionConfiguration(string implementation)
            : base(LiveLinkSourceType.Xls, implementation)
        {
        }
    }
}
