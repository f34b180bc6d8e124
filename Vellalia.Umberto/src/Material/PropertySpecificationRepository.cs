/*
 * Registered as an extension at the persistence service's store point. Store must be set before
 * AllForScope is called. AllForScope returns the property specifications of the given scope
 * through an NHibernate criteria query.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel;
using Ixvivex.Persistence;
using NHibernate.Criterion;

namespace Vellalia.Umberto.Material
{
    [Extension(BundleConstants.Extensions.PropertySpecificationRepository, BundleConstants.Bundles.Material,
        "ixvivex.persistence.persistenceService.storePoint", typeof(PropertySpecificationRepository))]
    internal class PropertySpecificationRepository : IPropertySpecificationRepository
    {
        public string Id
        {
            get { return BundleConstants.Extensions.PropertySpecificationRepository; }
        }

        public IDomainModelStore Store { get; set; }

        public IEnumerable<IPropertySpecification> AllForScope(MaterialPropertyScope scope)
        {
            // The cast to INHibernateStore throws for any other store type; the read-only
            // conversation that is begun or reused here is handed to the criteria.
            IReadOnlyConversation conversation = Store.BeginOrReuseReadOnlyConversation();
            return Store.Query<IPropertySpecification>(((INHibernateStore)Store).CreateCriteria<PropertySpecification>(conversation)
                                                                                .Add(Restrictions.Eq("Scope", scope)));
        }
    }
}
