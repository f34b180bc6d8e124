namespace Ixvivex.Core.Utilities
{
    /// <summary>
    /// Defines an interface for checking and handling paths that are within a network environment.
    /// </summary>
    public interface INetworkPathAlerter
    {
        /// <summary>
        /// Determines whether the provided path resides on the network, i.e. should an alert be presented by the application due to potentially slow performance when it accesses the network.
        /// </summary>
        /// <param name="path">The path to test against availablity on the network.</param>
        /// <returns><c>True</c> if the path is on the network; otherwise <c>False</c>.</returns>
        bool IsNetworkPath(string path);

        /// <summary>
        /// Informs the user of the application about the fact that the provided path is on the network. Prompts it for a new path.
        /// </summary>
        /// <param name="path">The path that resides on the network.</param>
        /// <returns><c>True</c> if the user specified a new path to use instead of the network one; otherwise <c>False</c>.</returns>
        bool RequestUserToChangePath(string path);

        /// <summary>
        /// Asks the user to confirm that the currently selected path will be used, even though it resides on the network.
        /// </summary>
        /// <param name="path">The selected object path.</param>
        /// <returns>
        /// <c>True</c> if the user intends to really use the specified path, otherwise <c>False</c>.
        /// </returns>
        bool ConfirmToOpenOnNetworkPath(string path);

        /// <summary>
        /// Informs the user about a network path situation by means of a message box or such.
        /// </summary>
        /// <param name="path">
        /// The path at which the application should warn the user.
        /// </param>
        void InformUser(string path);
    }
}
