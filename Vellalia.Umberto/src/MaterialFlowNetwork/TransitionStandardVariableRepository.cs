/*
 * Finds, through an NHibernate criteria query, every transition variable that refers to a given
 * material, across all transition specifications of the store.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel;
using Ixvivex.Persistence;
using NHibernate.Criterion;
using Vellalia.Umberto.Material;

namespace Vellalia.Umberto.MaterialFlowNetwork
{
    [Extension(BundleConstants.Extensions.TransitionVariableRepository, BundleConstants.Bundles.MaterialFlowNetwork,
        "ixvivex.persistence.persistenceService.storePoint", typeof(TransitionStandardVariableRepository))]
    internal class TransitionStandardVariableRepository : ITransitionStandardVariableRepository
    {
        public string Id
        {
            get { return BundleConstants.Extensions.TransitionVariableRepository; }
        }

        public IDomainModelStore Store { get; set; }

        public IEnumerable<ITransitionStandardVariable> ForMaterial(IMaterial material)
        {
            IReadOnlyConversation conversation = Store.BeginOrReuseReadOnlyConversation();
            // The store must be the NHibernate store or the cast throws; the criteria runs on the
            // concrete mapped class, compares the Material reference, and the results are handed
            // back as the interface type.
            return Store.Query<ITransitionStandardVariable>(((INHibernateStore)Store).CreateCriteria<TransitionStandardVariable>(conversation)
                                                                                     .Add(Restrictions.Eq("Material", material)));
        }
    }
}
