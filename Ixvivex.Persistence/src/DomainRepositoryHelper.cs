/*
 * Runs a query delegate inside a read-only conversation taken from the repository's store and
 * returns the delegate's result unchanged. The helpers differ only in whether the delegate returns
 * a list or a single entity.
 */
using System.Collections.Generic;
using Ixvivex.DomainModel;

namespace Ixvivex.Persistence
{
	/// <summary>
	/// Represents a helper class for <see cref="IDomainRepository"/> implementations.
	/// </summary>
	public class DomainRepositoryHelper
	{
		#region Inner Types

		public delegate IList<T> QueryDelegate<T>(  IReadOnlyConversation conversation );
		public delegate T SingleEntityQueryDelegate<T>( IReadOnlyConversation conversation );

		#endregion

		#region Public API

		public static IList<T> QueryInConversation<T>( IDomainRepository repository, QueryDelegate<T> queryDelegate )
		{
			// The name is the repository id followed by "QueryInConversation", for example
			// "OrdersQueryInConversation". Both helpers build the same name, so both kinds of
			// query from one repository pass an identical name.
			var readOnlyConversation = repository.Store.BeginOrReuseReadOnlyConversation(repository.Id   + "QueryInConversation" );

			return queryDelegate( readOnlyConversation );
		}

		public static T SingleEntityQueryInConversation<T>( IDomainRepository repository, SingleEntityQueryDelegate<T> queryDelegate )
		{
			var readOnlyConversation = repository.Store.BeginOrReuseReadOnlyConversation(repository.Id  + "QueryInConversation" );

			return queryDelegate( readOnlyConversation );
		}

		#endregion
	}
}
