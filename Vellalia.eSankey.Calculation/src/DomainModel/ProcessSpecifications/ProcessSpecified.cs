/*
 * Domain event naming the model and the process that has been specified. It only carries the two
 * ids and does not check them for null.
 */
using Vellalia.Core.DomainModel;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
    public class ProcessSpecified : DomainEvent
    {
        public ModelId ModelId { get; }
        public ProcessId ProcessId { get; }

        public ProcessSpecified(ModelId modelId, ProcessId processId)
        {
            this.ModelId = modelId;
            this.ProcessId = processId;
        }
    }
}
