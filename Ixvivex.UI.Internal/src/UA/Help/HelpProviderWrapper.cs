/*
 * Holds a help provider and hands it its configuration data once, in the constructor, before
 * HelpProvider is read.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.UI.UA.Help;

namespace Ixvivex.UI.Internal.UA.Help
{
    internal class HelpProviderWrapper
    {
        public IHelpProvider HelpProvider { get; private set; }

        public HelpProviderWrapper(IHelpProvider helpProvider, HelpProviderConfigurationData configurationData)
        {
            this.HelpProvider = helpProvider;
            HelpProvider.Configure(configurationData);
        }
    }
}
