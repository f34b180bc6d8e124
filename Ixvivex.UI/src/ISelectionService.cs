using System;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI
{
    /// <summary>
    /// This Interface provides a service interface to all of UI-DSM's selections. It provides methods to access or register listeners to non GUI implementing
    /// interface selection providers and observers(widgets usually).
    /// <p>
    /// It can be used by not GUI-implementing classes to retrieve the current selection.
    /// </p>
    /// </summary>
    [Experimental("Needs review.")]
    public interface ISelectionService
    {
        /// <summary>
        /// Determines whether the service contains a PreSelectionListener with the specified providerId.
        /// </summary>
        /// <remarks>Specify a provider id if you want to get notified with the changes of a specific provider.</remarks>
        /// <param name="providerId">A provider id.</param>
        /// <param name="listener">The listener to look for.</param>
        /// <returns><c>true</c> if the service contains the specified provider id and listener; <c>false</c> otherwise.</returns>
        bool ContainsPreSelectionListener(string providerId, EventHandler<SelectionChangeEventArgs> listener);

        /// <summary>
        /// Determines whether the service contains the specified listener.
        /// </summary>
        /// <param name="listener">The listener to look for.</param>
        /// <returns><c>true</c> if the service contains the specified lirstener ; <c>false</c> otherwise.</returns>
        bool ContainsPreSelectionListener(EventHandler<SelectionChangeEventArgs> listener);

        /// <summary>
        /// Determines whether the service contains a PostSelectionListener with the specified providerId.
        /// </summary>
        /// <remarks>Specify a provider id if you want to get notified with the changes of a specific provider.</remarks>
        /// <param name="providerId">A provider id.</param>
        /// <param name="listener">The listener to look for.</param>
        /// <returns><c>true</c> if the service contains the specified provider id and listener; <c>false</c> otherwise.</returns>
        bool ContainsPostSelectionListener(string providerId, EventHandler<SelectionChangeEventArgs> listener);

        /// <summary>
        /// Determines whether the service contains the specified listener.
        /// </summary>
        /// <param name="listener">The listener to look for.</param>
        /// <returns><c>true</c> if the service contains the specified lirstener ; <c>false</c> otherwise.</returns>
        bool ContainsPostSelectionListener(EventHandler<SelectionChangeEventArgs> listener);

        /// <summary>
        /// This method is useful for external clients in order to retrieve the current selection of the active selection provider. It will be often used to
        /// synchronize the models that are not observers with active widgets.
        /// <p>
        /// <b>Please note:</b> since a widget like object can delegate its selection provider dynamically during runtime it
        /// is inevidently 	to call this method to retrieve the current selection during every calculation.
        /// </p>
        ///  If no selection exists, this method returns null. For more information about semantics of selections see the ISelection interface.
        /// </summary>
        ISelection CurrentSelection { get; }

        /// <summary>
        /// This method will register a selection provider with the service.
        /// </summary>
        /// <param name="selectionProvider">The selection provider that should be registered.</param>
        void Register(ISelectionProvider selectionProvider);

        /// <summary>
        /// Removes the specified selection provider.
        /// </summary>
        /// <param name="selectionProvider">The selection provider that should be removed.</param>
        void Unregister(ISelectionProvider selectionProvider);

        /// <summary>
        /// This method adds a pre listener waiting for selection changes of the selection provider with the specified ident. The pre selection listener listens to
        /// get informed if the corresponding selection provider has changed its selection, but was not confirmed.
        /// </summary>
        /// <param name="providerId">The ident of the selection provider to which the listener is added.</param>
        /// <param name="listener">The new PreSelectionListener.</param>
        void AddPreSelectionListener(string providerId, EventHandler<SelectionChangeEventArgs> listener);

        /// <summary>
        /// This method adds a pre listener waiting for selection changes of all registered selection providers. The pre selection listener listens to get
        /// informed if one of the registered selection providers has changed its selection, but was not confirmed.
        /// </summary>
        /// <param name="listener">The new PreSelectionListener.</param>
        void AddPreSelectionListener(EventHandler<SelectionChangeEventArgs> listener);

        /// <summary>
        /// This method removes the specified PreSelectionListener from the registry. This means this listener is not notified about new selection changes.
        /// </summary>
        /// <param name="providerId">The ident of the selection provider to which the listener is added.</param>
        /// <param name="listener">The PreSelectionListener to remove.</param>
        void RemovePreSelectionListener(string providerId, EventHandler<SelectionChangeEventArgs> listener);

        /// <summary>
        /// This method removes the specified PreSelectionListener from the registry. This removes this listener from **all** provider registries.
        /// </summary>
        /// <param name="listener">The PreSelectionListener to remove.</param>
        void RemovePreSelectionListener(EventHandler<SelectionChangeEventArgs> listener);

        /// <summary>
        /// This method adds a post selection listener to the registry of providers with the specified providerId. The post selection listener is going to be
        /// notified about confirmed selection changes.
        /// </summary>
        /// <param name="providerId">The ident of the selection provider to which the listener is added.</param>
        /// <param name="listener">The new PostSelectionListener.</param>
        void AddPostSelectionListener(string providerId, EventHandler<SelectionChangeEventArgs> listener);

        /// <summary>
        /// his method adds a post selection listener to the registry of all providers. The post selection listener is going to be
        /// notified about confirmed selection changes.
        /// </summary>
        /// <param name="listener">The new PostSelectionListener.</param>
        void AddPostSelectionListener(EventHandler<SelectionChangeEventArgs> listener);

        /// <summary>
        /// This method removes the specified PostSelectionListener from the registry.
        /// </summary>
        /// <param name="providerId">The ident of the selection provider to which the listener is added.</param>
        /// <param name="listener">The PostSelectionListener to remove.</param>
        void RemovePostSelectionListener(string providerId, EventHandler<SelectionChangeEventArgs> listener);

        /// <summary>
        /// This method removes the specified PostSelectionListener from all provider registries.
        /// </summary>
        /// <param name="listener">The PostSelectionListener to remove.</param>
        void RemovePostSelectionListener(EventHandler<SelectionChangeEventArgs> listener);
    }
}
