/*
 * Contract for the specification of a process in a model: it is fetched if present and deleted by
 * process id, and saved as a whole.
 */
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
    public interface IProcessSpecificationRepository
    {
        bool TryGetSpecification(ModelId modelId, ProcessId processId, out ProcessSpecification specification);
        void Save(ModelId modelId, ProcessSpecification processSpecification);
        void Delete(ModelId modelId, ProcessId processId);
    }
}
