using Ixvivex.UI.UA.Help;

namespace Ixvivex.UI.Internal.UA.Help
{
    /// <summary>
    /// This class is needed in order to have accees to the configuration
    /// data even if it is not stored directy in the <see cref="IHelpContextActivator"/>
    /// object itself.
    /// </summary>
    internal class HelpContextActivatorWrapper
    {
        /// <summary>
        /// Initializes this wrapper
        /// </summary>
        /// <param name="helpContextActivator"></param>
        /// <param name="activatorData"></param>
        public HelpContextActivatorWrapper(IHelpContextActivator helpContextActivator, HelpContextActivatorConfigurationData activatorData)
        {
            // Configuration is applied to the activator here, so the activator must accept this
            // data at construction time.
            HelpContextActivator = helpContextActivator;
            HelpContextActivator.Configure(activatorData);
        }

        /// <summary>
        /// The <see cref="HelpContextActivator"/>
        /// </summary>
        public IHelpContextActivator HelpContextActivator { get; private set; }
    }
}
