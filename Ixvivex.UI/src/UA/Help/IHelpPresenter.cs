using Ixvivex.Core.Runtime;
using Ixvivex.UI.UA.Help.Contexts;

namespace Ixvivex.UI.UA.Help
{
    /// <summary>
    /// HelpPresenter interface.
    /// </summary>
    public interface IHelpPresenter : IConfigurable<HelpPresenterConfigurationData>
    {
        /// <summary>
        /// Presents help to the user using provided help context.
        /// </summary>
        /// <param name="helpContext">Help context.</param>
        void Present(IHelpContext helpContext);

        /// <summary>
        /// Registers help display.
        /// </summary>
        /// <param name="id">Help display id.</param>
        /// <param name="helpDisplay">Reference to help display interface.</param>
        void RegisterHelpDisplay(string id, IHelpDisplay helpDisplay);

        /// <summary>
        /// Unregisters help display with given id.
        /// </summary>
        /// <param name="id">Help display id.</param>
        void UnregisterHelpDisplay(string id);

        /// <summary>
        /// Checks if there is a registered help display with given id.
        /// </summary>
        /// <param name="id">Help display id.</param>
        bool UsingHelpDisplay(string id);
    }
}
