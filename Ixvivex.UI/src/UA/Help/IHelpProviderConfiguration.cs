namespace Ixvivex.UI.UA.Help
{
    /// <summary>
    /// HelpProvider configuration interface.
    /// </summary>
    public interface IHelpProviderConfiguration
    {
        /// <summary>
        /// The id of this instance.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// The class type.
        /// </summary>
        string ClassType { get; }
    }
}
