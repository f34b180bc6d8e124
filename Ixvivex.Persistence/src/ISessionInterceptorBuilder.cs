/*
 * Builds an NHibernate session interceptor for a given store instance.
 */
using NHibernate;

namespace Ixvivex.Persistence {
	public interface ISessionInterceptorBuilder {
		IInterceptor BuildSessionInterceptor(INHibernateStore store);
	}
}
