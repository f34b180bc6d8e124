/*
 * Visibility state in general and for given parameters. The change event carries plain EventArgs,
 * so listeners must read Visible again.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.Actions
{
    public interface IVisibilityHandler
    {
        event EventHandler<EventArgs> VisibilityChanged;

        VisibilityHandlerId Id { get; }
        bool Visible { get; }
        bool VisibleFor(ActionParameterContainer parameters);
    }
}
