/*
 * Configuration for a split; ratio entries are added through Add. The order of ProcessRatios sets
 * the numbering In1/Out1, In2/Out2 and so on in ConvertSplitToSpecification. Duplicate processes
 * are not rejected here.
 */
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Split
{
    public class SplitConfiguration : ProcessOperationConfiguration
    {
        public IList<ProcessRatioConfiguration> ProcessRatios { get; } = new List<ProcessRatioConfiguration>();

        public SplitConfiguration(ModelId modelId, ProcessId processId, SpecificationDirection direction) :
            base( modelId, processId, Operation.Id, direction )
        {
        }

        public void Add(ProcessId processId, double ratio)
        {
            ProcessRatios.Add(new ProcessRatioConfiguration(processId, ratio));
        }
    }
}
