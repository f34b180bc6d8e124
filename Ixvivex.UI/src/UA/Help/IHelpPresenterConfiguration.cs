namespace Ixvivex.UI.UA.Help
{
    /// <summary>
    /// HelpPresenter configuration interface.
    /// </summary>
    public interface IHelpPresenterConfiguration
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
