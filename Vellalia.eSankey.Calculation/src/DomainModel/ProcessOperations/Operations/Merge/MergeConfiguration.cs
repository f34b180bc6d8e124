/*
 * Configuration requesting a merge on a process in a model. It adds nothing except the merge
 * operation id, which it passes to the base class.
 */
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Merge
{
    public class MergeConfiguration : ProcessOperationConfiguration
    {
        public MergeConfiguration(ModelId modelId, ProcessId processId, SpecificationDirection direction) :
            base( modelId, processId, Operation.Id, direction )
        {
        }
    }
}
