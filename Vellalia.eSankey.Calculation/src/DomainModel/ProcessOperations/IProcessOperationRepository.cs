/*
 * Contract for the process operation attached to a process in a model: it is fetched if present
 * and deleted by process id, and saved as a whole.
 */
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations
{
    public interface IProcessOperationRepository
    {
        bool TryGetProcessOperationForProcess(ModelId modelId, ProcessId processId, out ProcessOperation processOperation);
        void Save(ModelId modelId, ProcessOperation processOperation);
        void Delete(ModelId modelId, ProcessId processId);
    }
}
