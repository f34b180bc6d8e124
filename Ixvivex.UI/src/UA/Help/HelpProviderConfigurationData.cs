/*
 * Help provider configuration carrying only the inherited extension id.
 */
namespace Ixvivex.UI.UA.Help
{
    public class HelpProviderConfigurationData : HelpSystemComponentConfiguration
    {
        public HelpProviderConfigurationData(string extensionId) : base(extensionId)
        {
        }
    }
}
