/*
 * Carries what HelpContextActivator.Configure reads: the delegate supplying component-to-reference
 * pairs, and the root component.
 */
namespace Ixvivex.UI.UA.Help
{
    public class HelpContextActivatorConfigurationData : HelpSystemComponentConfiguration
    {
        public HelpContextActivatorConfigurationData(string extensionId) : base(extensionId)
        {
        }

        public HelpReferencesByComponent HelpReferencesByComponent
        {
            get;
            set;
        }

        public object RootComponent
        {
            get;
            set;
        }
    }
}
