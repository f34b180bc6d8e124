using System;

namespace Ixvivex.Core.Runtime.Contexts
{
    /// <summary>
    /// A context of the application (e.g. the workbench, the selected part), active or not, with the data
    /// it has been activated with.
    /// </summary>
    public interface IContext : INamedHandleObject, IConfigurable<IContextConfiguration>
    {
        string ParentId { get; }

        bool Active { get; }

        object ActivationData { get; }

        void Activate(object activationData);

        void Deactivate();

        /// <summary>
        /// Gets the activation data the parent context is activated with when this context is activated.
        /// </summary>
        object ExtractParentActivationData(object activationData);

        event EventHandler<ContextChangedEventArgs> Changed;

        event EventHandler OnActivation;

        event EventHandler OnDeactivation;
    }
}
