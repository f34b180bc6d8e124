using NHibernate;
using Iesi.Collections;
using Ixvivex.DomainModel;

namespace Ixvivex.Persistence {
    public interface INHibernateConversationSupport : IConversationSupport {
        /// <summary>
        /// Returns the NHibernate session belonging to the given conversation.
        /// </summary>
        ISession GetSession(IConversation conversation);

        /// <summary>
        /// The write and read-only flags are separate; ActiveConversation is the current
        /// conversation.
        /// </summary>
        bool IsConversationActive { get; }
        bool IsReadOnlyConversationActive { get; }
        IConversation ActiveConversation { get; }

        #region CreateCriteria
        /// <summary>
        /// Creates an instance of <see cref="ICriteria"/> for the given <see cref="IReadOnlyConversation"/>.
        /// Criteria queries are a convenient and powerful approach for dynamically constructing a relational model query.
        /// </summary>
        /// <param name="conversation"></param>
        /// <remarks>
        /// See <see cref="INHibernateReadOnlyConversation.CreateCriteria{TDomainObject}"/>.
        /// </remarks>
        ICriteria CreateCriteria<TDomainObject>(IReadOnlyConversation conversation);
        #endregion
        #region CreateQuery
        /// <summary>
        /// Creates an instance of <see cref="IQuery"/> for the given <see cref="IReadOnlyConversation"/>.
        /// </summary>
        /// <param name="conversation"></param>
        /// <param name="query"></param>
        IQuery CreateQuery(IReadOnlyConversation conversation, string query);
        #endregion
        #region CanDelete
        #region object
        /// <summary>
        /// Same checks as on INHibernateConversation, with the conversation passed explicitly.
        /// Overloads with out ISet report blocking references; overloads with out
        /// IDeleteInstanceStatus produce the input for DeleteInstance.
        /// </summary>
        bool CanDelete(IConversation conversation, object o);
        bool CanDelete(IConversation conversation, object o, out ISet brokenReferences);
        bool CanDelete(IConversation conversation, object o, out IDeleteInstanceStatus deleteInstanceStatus);
        #endregion
        #region ISet
        bool CanDelete(IConversation conversation, ISet setOfObjects, out ISet brokenReferences);
        bool CanDelete(IConversation conversation, ISet setOfObjects, out IDeleteInstanceStatus deleteInstanceStatus);
        bool CanDelete(IConversation conversation, ISet setOfObjects);
        #endregion
        /// <summary>
        /// deleteInstanceStatus comes from a CanDelete overload on the same conversation.
        /// </summary>
        void DeleteInstance(IConversation conversation, IDeleteInstanceStatus deleteInstanceStatus);
        /// <summary>
        /// method chooses save, update or save-or-update.
        /// </summary>
        void SaveInstance(IConversation conversation, object o, PersistMethod method);
        #endregion
    }
}
