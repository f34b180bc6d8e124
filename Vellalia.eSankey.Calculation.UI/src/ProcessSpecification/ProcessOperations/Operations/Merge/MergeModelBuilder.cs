/*
 * Builds a MergeModel for a process operation configuration. It picks the destination arrow from
 * the process's arrows on the side given by the configured direction. The process operations
 * service looks up those arrows.
 */
using System;
using System.Linq;

using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Merge;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Merge
{
	[IoC]
	internal class MergeModelBuilder : IProcessOperationModelBuilder
	{
		private readonly IProcessOperationsService m_ProcessOperationsService;

		public MergeModelBuilder(IProcessOperationsService processOperationsService)
		{
			m_ProcessOperationsService = processOperationsService;
		}

		public T Create<T>(ProcessOperationConfiguration configuration) where T : ProcessOperationModel
		{
			ArrowId arrowId;
			// Rejects any T that is neither MergeModel nor derived from it, before any service
			// call is made.
			if (!typeof(MergeModel).IsAssignableFrom(typeof(T)))
			{
				throw new NotSupportedException("T must be MergeModel");
			}

			switch (configuration.Direction)
			{
				// ToOutput merges into the process's first outgoing arrow, and ToInput into its
				// first incoming arrow. If the process has no arrow on that side, FirstOrDefault
				// yields the default ArrowId.
				case SpecificationDirection.ToOutput:
					arrowId = m_ProcessOperationsService.GetOutgoingArrowIds(configuration.ProcessInfo)
					                                    .FirstOrDefault();
					break;

				case SpecificationDirection.ToInput:
					arrowId = m_ProcessOperationsService.GetIncomingArrowIds(configuration.ProcessInfo)
					                                    .FirstOrDefault();
					break;

				// Only the two known directions are handled; any other enum value throws.
				default:
					throw new ArgumentOutOfRangeException(nameof(configuration.Direction));
			}

			return new MergeModel(configuration, arrowId, configuration.Direction) as T;
		}
	}
}
