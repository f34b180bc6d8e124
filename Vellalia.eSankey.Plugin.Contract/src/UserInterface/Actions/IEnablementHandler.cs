/*
 * Enablement state in general and for given parameters. The change event carries plain EventArgs,
 * so listeners must read Enabled again.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.Actions
{
    public interface IEnablementHandler
    {
        event EventHandler<EventArgs> EnablementChanged;

        EnablementHandlerId Id { get; }
        bool Enabled { get; }
        bool EnabledFor(ActionParameterContainer parameters);
    }
}
