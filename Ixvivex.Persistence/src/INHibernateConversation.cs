using NHibernate;
using Iesi.Collections;
using System.Collections.Generic;
using Ixvivex.DomainModel;
using Ixvivex.Core.Runtime;

namespace Ixvivex.Persistence {
	/// <summary>
	/// See interface <see cref="IConversation"/> 
	/// </summary>
	public interface INHibernateConversation : INHibernateReadOnlyConversation, IConversation {
		#region Properties
		/// <summary>
		/// The underlying NHibernate session of this conversation.
		/// </summary>
		ISession Session { get; }

		#endregion

		#region Methods
		/// <summary>
		/// Determines if a given target can be deleted, 
		/// based on the domain model
		/// </summary>
		/// <param name="o">object to be checked</param>
		/// <returns></returns>
		bool CanDelete(object o);
		/// <summary>
		/// The out set receives the references that block the deletion.
		/// </summary>
		bool CanDelete(object o, out ISet brokenReferences);
		/// <summary>
		/// The out status can be passed to DeleteInstance to perform the deletion that was checked.
		/// </summary>
		bool CanDelete(object o, out IDeleteInstanceStatus deleteObjectSubGraphComposer);

		bool CanDelete(ISet listOfObjects, out ISet brokenReferences);
		bool CanDelete(ISet listOfObjects, out IDeleteInstanceStatus deleteObjectSubGraphComposer);
		bool CanDelete(ISet listOfObjects);

		/// <summary>
		/// Expects a status from one of the CanDelete overloads above.
		/// </summary>
		INHibernateConversation DeleteInstance(IDeleteInstanceStatus deleteInstanceStatus);

		/// <summary>
		/// Performs save or update in transaction
		/// </summary>
		/// <param name="o"></param>
		IConversation SaveInstance(object o, PersistMethod persistMethod);
		#endregion
	}
}
