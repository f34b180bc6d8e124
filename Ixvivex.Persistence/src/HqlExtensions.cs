using NHibernate;

namespace Ixvivex.Persistence
{
	/// <summary>
	/// Represents extensions methods related to NHibernate hql queries.
	/// </summary>
	public static class HqlExtensions
	{
		/// <summary>
		/// Creates a new <see cref="IQuery"/> based on the specified HQL (Hibernate Query Language) expression.
		/// </summary>
		/// <param name="store">The INHibernateStore instance.</param>
		/// <param name="hqlQuery">HQL query expression.</param>
		/// <returns>An <see cref="IQuery"/> instance.</returns>
		/// <remarks>
		/// <para>
		/// This method uses a new <see cref="INHibernateReadOnlyConversation"/> instace underneath. 
		/// </para>
		/// </remarks>
		public static IQuery HqlQuery( this INHibernateStore store, string hqlQuery )
		{
			// The unnamed conversation is cast. A store whose conversation is not an
			// INHibernateReadOnlyConversation throws InvalidCastException here.
			return ( (INHibernateReadOnlyConversation)store .BeginOrReuseReadOnlyConversation()).CreateQuery( hqlQuery );
		}
	}
}
