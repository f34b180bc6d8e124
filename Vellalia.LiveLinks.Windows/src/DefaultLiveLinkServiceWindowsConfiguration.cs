using Vellalia.LiveLinks.Windows.Xls;
namespace Vellalia.LiveLinks.Windows
{
    /// <summary>
    /// Default configuration {@link LiveLinkService}s in the windows environment. This configuration defines Live Link
    /// functionality for the following file types:
    /// <list type="bullet">
    ///     <item>Xls</item>
    /// </list>
    /// </summary>
    public class DefaultLiveLinkServiceWindowsConfiguration : LiveLinkServiceConfiguration
    {
        /// <summary>Constructor which adds some specific extensions.</summary>
        public DefaultLiveLinkServiceWindowsConfiguration()
        {
            // Registering this configuration makes XlsWindowsExtension the Xls implementation. Its
            // InteropUsage stays at the default, Smart.
            AddExtensionConfiguration(new XlsWindowsLiveLinkExtensionConfiguration());
        }
    }
}
