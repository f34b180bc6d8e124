using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.Contexts
{
    /// <summary>
    /// Activates and deactivates the contexts of the application by id.
    /// </summary>
    public interface IContextService
    {
        /// <summary>
        /// Gets the root of all contexts.
        /// </summary>
        IContext RootContext { get; }

        /// <summary>
        /// Gets the active contexts, in order of activation.
        /// </summary>
        IContext[] ActiveContexts { get; }

        IContext GetContext(string id);

        IContext GetActiveContext(string id);

        bool TryGetActiveContext(string id, out IContext context);

        IEnumerable<string> GetActiveContextIds();

        bool IsActive(string id);

        void Activate(string id, object activationData);

        void Deactivate(string id);

        /// <summary>
        /// Changes the activation data of an active context.
        /// </summary>
        void UpdateActivationData(string id, object activationData);

        /// <summary>
        /// Raised when a context is activated or deactivated.
        /// </summary>
        event EventHandler<ContextChangedEventArgs> ActiveContextChanged;
    }
}
