/*
 * Hands the base configuration the Windows Forms spreadsheet extension's assembly-qualified type
 * name.
 */
namespace Vellalia.LiveLinks.Windows.Forms.Xls
{
    using Vellalia.LiveLinks.Windows.Xls;

    public class XlsWindowsWinFormsLiveLinkExtensionConfiguration : XlsWindowsLiveLinkExtensionConfiguration
    {
        public XlsWindowsWinFormsLiveLinkExtensionConfiguration()
            : base(typeof(XlsWindowsWinFormsLiveLinkExtension).AssemblyQualifiedName)
        {

        }
    }
}
