using Ixvivex.UI.UA.Help.Contexts;

namespace Ixvivex.UI.UA.Help
{
    /// <summary>
    /// Interface used for displaying help.
    /// </summary>
    public interface IHelpDisplay
    {
        /// <summary>
        /// Displays help using provided help context.
        /// </summary>
        /// <param name="context">Help context to display.</param>
        void DisplayHelp(IHelpContext context);
    }
}
