using Vellalia.LiveLinks.Xls;

namespace Vellalia.LiveLinks.Windows.Xls
{
    /// <summary>Configuration of the Xls extension in the windows environment.</summary>
    public class XlsWindowsLiveLinkExtensionConfiguration : XlsLiveLinkExtensionConfiguration
    {
        /// <summary>
        /// With Smart as the default, a configuration that never sets InteropUsage uses interop
        /// only when it is available.
        /// </summary>
        private InteropUsage m_InteropUsage = InteropUsage.Smart;

        /// <summary>Creates a configuration using the windows Xls extension.</summary>
        public XlsWindowsLiveLinkExtensionConfiguration()
            : base(typeof(XlsWindowsExtension).AssemblyQualifiedName)
        {
        }

        /// <summary>Creates a configuration using the given implementation.</summary>
        /// <param name="implementation">Assembly qualified name of the implementing extension.</param>
        protected XlsWindowsLiveLinkExtensionConfiguration(string implementation)
            : base(implementation)
        {
        }

        /// <summary>Defines how Excel interop is used.</summary>
        public InteropUsage InteropUsage
        {
            get { return m_InteropUsage; }
            // Not validated. A value outside the enum makes XlsWindowsExtension throw
            // NotSupportedException.
            set { m_InteropUsage = value; }
        }
    }
}
