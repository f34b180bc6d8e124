using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI
{
    /// <summary>
    /// Interface to define an selection as a read only owner of content. A selection is an indication to provide an interface to content display and of
    /// application states in Ixvivex. So, in Ixvivex objects are not the content itself, but objects hold contents and manage the behavior according the
    /// content.<br />
    /// In UI-DSM this could be for instance the state of a check status of a checkbox. A client implementing UI-DSM does not have to check explicitly the
    /// state of a checkbox. The selection holds it. If you want to interact with states in Ixvivex, you have to create them as managers for state information.
    /// If you happen to mark an object created by a library or a framework you have to decorate the object by the according selection.<br />
    /// <br />
    /// Remarks:
    /// <ul>
    /// <li>
    /// A selection has to implement the Empty method to indicate whether or not it is empty!
    /// </li>
    /// <li>
    /// All classes implementing this interface (thereby also transitively implementing ISelection<T>, ITextSelection, IObjectSelection etc)
    /// <strong>Shall be immutable</strong> . This means fields of such classes <strong>shall</strong>not be exposed to the public.
    /// </li>
    /// <li>
    /// All constructors initializing fields of classes implementing such interfaces shall <strong>check differently valued input parameters for
    /// equality</strong> before storing them. This <strong>way clients are forced to presume a change in the selection if the selection provider is calling
    /// the SelectionChanged event even if the object content of the objects hold by the selection did not change.
    /// </li>
    /// </ul>
    /// </summary>
    [Stable]
    public interface ISelection
    {
        /// <summary>
        /// Indicates whether or not the current selection is empty. A query to this method has to hit out as efficient as possible. This is why the result has
        /// to be cached inside every object implementing this interface.
        /// </summary>
        bool Empty { get; }
    }
}
