using System.Windows.Forms;
using Ixvivex.UI.Actions;

namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// Service to manage the keyboard bindings to <see cref="IAction">actions</see>.
    /// </summary>
    public interface IKeyBindingService
    {
        /// <summary>
        /// When set to <code>true</code> key handling through this service is enabled.
        /// </summary>
        bool EnableKeyHandling { get; set; }

        /// <summary>
        /// Called to handle a key event. If enabled that this service analyzes key combinations entered in the
        /// workbench to check for configured key bindings. If a binding matches, the associated action is triggered.
        /// </summary>
        /// <param name="keyEvent">The key event to handle.</param>
        void HandleKeyEvent(KeyEventArgs keyEvent);

        /// <summary>
        /// Does a key binding exist for the given action.
        /// </summary>
        /// <param name="action">The action to check.</param>
        /// <returns><code>true</code> when a key binding exists for the given action.</returns>
        bool IsKeyBindingDefined(IAction action);

        /// <summary>
        /// Does a key binding exist for the given action.
        /// </summary>
        /// <param name="actionId">The id of the action to check.</param>
        /// <returns><code>true</code> when a key binding exists for the given action.</returns>
        bool IsKeyBindingDefined(string actionId);

        /// <summary>
        /// Gets the keys that are bind to the given action. If no binding exists, <see cref="Keys.None"/>
        /// is returned.
        /// </summary>
        /// <param name="action">The action to get the bound keys for. Must not be <code>null</code>.</param>
        /// <returns>The keys that are bound to the given action. <see cref="Keys.None"/> when the given
        /// action is not bound.</returns>
        Keys GetKeys(IAction action);

        /// <summary>
        /// Gets the keys that are bind to the given action. If no binding exists, <see cref="Keys.None"/>
        /// is returned.
        /// </summary>
        /// <param name="actionId">The action to get the bound keys for. May be <code>null</code>.</param>
        /// <returns>The keys that are bound to the given action id. <see cref="Keys.None"/> when the given
        /// action is not bound.</returns>
        Keys GetKeys(string actionId);
    }
}
