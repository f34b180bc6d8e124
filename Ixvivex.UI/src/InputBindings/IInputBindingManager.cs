/*
 * Looks up input bindings by id or by key sequence, and exposes a Changed event carrying
 * BindingManagerChangedEventArgs.
 */
using Ixvivex.Core.Runtime;
using System;

namespace Ixvivex.UI.InputBindings
{
    public interface IInputBindingManager
    {
        bool TryGetBinding(string id, out IInputBinding binding);
        bool TryGetKeyBinding(string keySequence, out IInputBinding binding);
        event EventHandler<BindingManagerChangedEventArgs> Changed;
    }
}
