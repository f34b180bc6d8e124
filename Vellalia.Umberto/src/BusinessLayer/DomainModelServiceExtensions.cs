/*
 * Adds a filter over the domain model service's stores that keeps only the NHibernate stores
 * configured with the default database kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvivex.DomainModel;
using Ixvivex.Persistence;

namespace Vellalia.Umberto.BusinessLayer
{
    public static class DomainModelServiceExtensions
    {
        /// <summary>
        /// The open stores of project databases, as opposed to other kinds of database.
        /// </summary>
        public static IEnumerable<IDomainModelStore> GetProjectStores(this IDomainModelService domainModelService)
        {
            // Stores of other types, or with a null configuration, are dropped; the kind is
            // compared ignoring case, and ToList takes the result at call time.
            return domainModelService.GetStores()
                                     .OfType<INHibernateStore>()
                                     .Where(store => store.Configuration != null
                                                     && string.Equals(store.Configuration.DatabaseKind, NHibernateStoreConfiguration.DefaultDatabaseKind, StringComparison.OrdinalIgnoreCase))
                                     .ToList();
        }
    }
}
