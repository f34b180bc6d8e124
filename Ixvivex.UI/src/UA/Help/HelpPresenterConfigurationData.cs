/*
 * Help presenter configuration that carries only the inherited extension id.
 */
namespace Ixvivex.UI.UA.Help
{
    public class HelpPresenterConfigurationData :HelpSystemComponentConfiguration
    {
        public HelpPresenterConfigurationData(string extensionId) : base(extensionId)
        {
        }
    }
}
