/*
 * Configuration for a Difference operation that carries the entry and connected process used by
 * the converter and builder, and is tagged with this namespace's Operation.Id. It stores the
 * values without null checks.
 */
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Difference
{
	public class DifferenceConfiguration : ProcessOperationConfiguration
    {
	    public EntryId EntryId { get; private set; }
	    public ProcessId ConnectedProcessId { get; private set; }

	    public DifferenceConfiguration(ModelId modelId, ProcessId processId, EntryId entryId, ProcessId connectedProcessId, SpecificationDirection direction) : base(modelId, processId, Operation.Id, direction)
	    {
		    EntryId = entryId;
		    ConnectedProcessId = connectedProcessId;
	    }
    }
}
