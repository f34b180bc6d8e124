namespace Ixvivex.UI.UA.Help
{
    /// <summary>
    /// HelpContextActivator configuration interface.
    /// </summary>
    public interface IHelpContextActivatorConfiguration
    {
        /// <summary>
        /// This instance id.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Implementation type .
        /// </summary>
        string Implementation { get; }

        /// <summary>
        /// Help context instance type.
        /// </summary>
        string HelpContextType { get; }

        /// <summary>
        /// Data object containing this instance configuration.
        /// </summary>
        HelpContextActivatorConfigurationData HelpContextActivatorConfigurationData { get; }
    }
}
