using Ixvivex.Persistence;

namespace Ixvivex.DomainModel.Default
{

    /// <summary>
    /// Provide the signature for an IBindingList that can remove its content with a NHibernate session.
    /// </summary>
    public interface IRemoveableItemsList
    {
        /// <summary>
        /// Remove an object from the list (to be overriden).
        /// </summary>
        /// <param name="conversation">The NHibernate session</param>
        /// <param name="item">The object to remove</param>
        void Remove(IConversation conversation, object item);

        /// <summary>
        /// Remove an object from the list (to be overriden).
        /// </summary>
        /// <param name="conversation">The NHibernate session</param>
        /// <param name="item">The object to remove</param>
        /// <param name="deleteInstanceStatus">An object that provides deletion information back to the client</param>
        void Remove(IConversation conversation, object item, IDeleteInstanceStatus deleteInstanceStatus);
    }
}
