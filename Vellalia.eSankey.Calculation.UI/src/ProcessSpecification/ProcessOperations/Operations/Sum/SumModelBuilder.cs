/*
 * Builds a SumModel from a configuration. It loads the entry of a sum already stored for the
 * process, if there is one, and picks the destination arrow from the configured direction.
 */
using System.Linq;
using JetBrains.Annotations;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Sum;
using Domain = Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Sum;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Sum
{
    [IoC]
    internal class SumModelBuilder : IProcessOperationModelBuilder
    {
        private readonly IProcessOperationsService m_ProcessOperationsService;

        public SumModelBuilder([NotNull] IProcessOperationsService processOperationsService)
        {
            m_ProcessOperationsService = processOperationsService;
        }

        public T Create<T>(ProcessOperationConfiguration configuration) where T : ProcessOperationModel
        {
            // T must be SumModel or a type derived from it. Any other type throws
            // NotSupportedException before any lookup.
            if (!typeof(SumModel).IsAssignableFrom(typeof(T)))
            {
                throw new System.NotSupportedException($"{nameof(T)} must be SumControlModel");
            }

            // Stays null when no sum is stored, so the view model starts with HasErrors set.
            IEntry entry = null;
            if (m_ProcessOperationsService.TryGetProcessOperationForProcess(configuration.ProcessInfo, out Domain.Sum sum))
            {
                entry = m_ProcessOperationsService.GetEntry(configuration.ProcessInfo.ModelId, sum.EntryId);
            }

            DomainModel.Arrows.ArrowId destination;
            // Output takes the first outgoing arrow and Input the first incoming arrow. With no
            // arrow on that side FirstOrDefault gives the default value, and any other direction
            // throws.
            switch (configuration.Direction)
            {
                case SpecificationDirection.Output:
                    destination = m_ProcessOperationsService.GetOutgoingArrowIds(configuration.ProcessInfo).FirstOrDefault();
                    break;
                case SpecificationDirection.Input:
                    destination = m_ProcessOperationsService.GetIncomingArrowIds(configuration.ProcessInfo).FirstOrDefault();
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(configuration.Direction));
            }

            return new SumModel(configuration, entry, destination, configuration.Direction) as T;
        }
    }
}
