using System;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI
{
    /// <summary>
    /// Interface for providing a selection according to the design pattern of observer. This is why it extends the IPostSelectionProvider interface to which
    /// another selection provider or an interface user is able to register. For synchronization of a selection monitor you can use the ISelectionService
    /// instead of registering directly to a selection provider.
    /// </summary>
    [Experimental("Needs review.")]
    public interface ISelectionProvider
    {
        /// <summary>
        /// Gets a unique identifier of the selection provider.
        /// </summary>
        string SelectionProviderId { get; }

        /// <summary>
        /// Adds and removes pre selection listeners. A <code>PreSelectionListener</code> is informed, if the selection has changed, but before notification of
        /// the <code>SelectionListeners</code> igot take place (so it is before the actual selection change). It should only be used under exceptional
        /// circumstances.
        /// </summary>
        event EventHandler<SelectionChangeEventArgs> SelectionChanging;

        /// <summary>
        /// Adds or removes a post selection listener to this provider. Therefore the <see cref="ISelectionListener"/> will be informed about an selection
        /// change, when that really took place.
        /// </summary>
        event EventHandler<SelectionChangeEventArgs> SelectionChanged;

        /// <summary>
        /// Gets the current selection if it exists, otherwise null. Clients can use this method to determine them current sitation even
        /// if they are not registered as interaction listeners. For more information about semantics of selections see the ISelection interface.
        /// </summary>
        ISelection GetCurrentSelection();
        
        /// <summary>
        /// This method can be used to select an object programmatically. The most common implementation of this function would check if the given object is
        /// member of the selection provider's hierarchy. If this is the case, it is going to make the corresponding element selected. If no such element was
        /// found, the selection could simply contain the given object as content.
        /// </summary>
        /// <param name="objects">The objects to select.</param>
        void Select(params object[] objects);
    }
}
