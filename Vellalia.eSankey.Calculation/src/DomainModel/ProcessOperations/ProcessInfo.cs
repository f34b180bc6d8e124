/*
 * Identifies one process within one model, and is used as the lookup key for repository queries in
 * this domain.
 */
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations
{
    public class ProcessInfo
    {
        public ProcessInfo(ModelId modelId, ProcessId processId)
        {
            ModelId = modelId;
            ProcessId = processId;
        }

        public ModelId ModelId { get; }

        public ProcessId ProcessId { get; }
    }
}
