/*
 * Configuration for the automatic operation that adds no fields and passes the model id, process
 * id, direction and this namespace's Operation.Id to the base.
 */
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Automatic
{
	public class AutomaticConfiguration : ProcessOperationConfiguration
    {
	    public AutomaticConfiguration(ModelId modelId, ProcessId processId, SpecificationDirection direction) : base(modelId, processId, Operation.Id, direction)
	    {
	    }
    }
}
