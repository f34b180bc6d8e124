/*
 * Creates sum controls through an injected factory that takes the configuration. It rejects a null
 * factory and a null configuration, and the view service reaches Create through the sum
 * extension's view builder.
 */
using JetBrains.Annotations;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Sum;
using System;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Sum
{
    [IoC]
    internal class SumViewBuilder : IProcessOperationViewBuilder
    {
        private readonly Func<ProcessOperationConfiguration, SumView> m_Factory;

        public SumViewBuilder([NotNull] Func<ProcessOperationConfiguration, SumView> factory)
        {
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }
            m_Factory = factory;
        }

        public IProcessOperationContentControl Create(ProcessOperationConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }
            return m_Factory(configuration);
        }
    }
}
