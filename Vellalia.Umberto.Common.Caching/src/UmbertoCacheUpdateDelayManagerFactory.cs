/*
 * Registered component that hands out delay managers: Build asks the object builder service for an
 * IUmbertoCacheUpdateDelayManager of the concrete UmbertoCacheUpdateDelayManager type through
 * BuildTransient.
 */
using System;
using Ixvivex.Core.Runtime;
using Vellalia.Umberto.Project;

namespace Vellalia.Umberto.Common.Caching
{
    /// <summary>
    /// The delay manager extension id is attached to this factory; the manager class itself carries
    /// no Component attribute.
    /// </summary>
    [Component(typeof(IUmbertoCacheUpdateDelayManagerFactory), typeof(UmbertoCacheUpdateDelayManagerFactory),
        Constants.Extensions.UmbertoCacheUpdateDelayManager, Constants.Bundles.API)]
    internal class UmbertoCacheUpdateDelayManagerFactory : IUmbertoCacheUpdateDelayManagerFactory
    {
        private readonly IObjectBuilderService m_ObjectBuilderService;

        public UmbertoCacheUpdateDelayManagerFactory(IObjectBuilderService objectBuilderService)
        {
            // Fails at construction when the builder service is missing, rather than at the first
            // Build call.
            if (objectBuilderService == null)
                throw new ArgumentNullException(nameof(objectBuilderService));

            m_ObjectBuilderService = objectBuilderService;
        }

        public IUmbertoCacheUpdateDelayManager Build()
        {
            return m_ObjectBuilderService.BuildTransient<IUmbertoCacheUpdateDelayManager>(
                typeof(UmbertoCacheUpdateDelayManager));
        }
    }
}
