/*
 * Selects how an object is persisted: save or update, save only, or update only.
 */
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.MessageBus;
using Ixvivex.Core.Runtime;
using Iesi.Collections;
using NHibernate;
using Ixvivex.Core.Runtime.Caching;

namespace Ixvivex.Persistence {
	public enum PersistMethod {
		SaveOrUpdate,
		Save,
		Update
	}
}
