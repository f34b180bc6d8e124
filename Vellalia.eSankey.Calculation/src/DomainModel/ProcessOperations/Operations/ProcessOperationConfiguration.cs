/*
 * Abstract base for the settings of one operation on one process: it holds the model, the process,
 * the operation type id used to choose an extension, and the specification direction, all set once
 * at construction.
 */
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations
{
	public abstract class ProcessOperationConfiguration
	{
		public ModelId ModelId { get; private set; }

		public ProcessId ProcessId { get; private set; }

		public ProcessOperationId Id { get; private set; }

		public SpecificationDirection Direction { get; private set; }

		protected ProcessOperationConfiguration(ModelId modelId, ProcessId processId, ProcessOperationId id, SpecificationDirection direction)
		{
			ModelId = modelId;
			ProcessId = processId;
			Id = id;
			Direction = direction;
		}
	}
}
