/*
 * Handles the ProcessSpecified event by deleting the stored operation for that model and process.
 * Once a process has been specified directly, it no longer keeps an operation.
 */
using Vellalia.Core;
using Vellalia.Core.DomainModel.Handlers;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations
{
	[IoC]
	public class RemoveProcessOperationWhenProcessSpecified : DomainEventConsumer<ProcessSpecified>
	{
		private readonly IProcessOperationRepository m_Repository;

		public RemoveProcessOperationWhenProcessSpecified(IProcessOperationRepository repository)
		{
			m_Repository = repository;
		}


		protected override void Handle(ProcessSpecified domainEvent)
		{
			m_Repository.Delete(domainEvent.ModelId, domainEvent.ProcessId);
		}
	}
}
