/*
 * Supplies action elements together with enablement and visibility handlers, which can be listed
 * in full or fetched singly by their typed ids.
 */
using Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.Actions
{
    public interface IActionManager
    {
        ActionElement[] GetActionElements();

        IEnablementHandler[] GetEnablementHandlers();
        IEnablementHandler GetEnablementHandler(EnablementHandlerId id);

        IVisibilityHandler[] GetVisibilityHandlers();
        IVisibilityHandler GetVisibilityHandler(VisibilityHandlerId id);
    }
}
