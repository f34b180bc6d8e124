using System;
using NHibernate;
using Ixvivex.DomainModel;
using System.ComponentModel;

namespace Ixvivex.Persistence {
	/// <summary>
	/// Marked non-localizable, so query strings passed to these members are not treated as text for
	/// translation.
	/// </summary>
	[Localizable(false)]
	public interface INHibernateReadOnlyConversation : IReadOnlyConversation {
		DateTime StartedAt { get; }

		#region CreateQuery

		/// <summary>
		/// Takes HQL. The two-argument overload also accepts plain SQL.
		/// </summary>
		IQuery CreateQuery(string hqlQuery);
		/// <summary>
		/// See <see cref="ISession.CreateSqlQuery"/>
		/// </summary>
		/// <param name="query"></param>
		/// <param name="useHql">If true then HSQL, if false then SQL</param>
		/// <returns></returns>
		IQuery CreateQuery(string query, bool useHql);
		#endregion
		/// <summary>
		/// Detaches the object from the session so it is no longer tracked.
		/// </summary>
		void EvictFromSession(object objToEvict);
		#region CreateCriteria
		ICriteria CreateCriteria<TDomainObject>();
		#endregion
	}
}
