/*
 * Contract for a model's processes: it lists their ids, fetches one if present, and attaches an
 * error message to one.
 */
using System.Collections.Generic;

namespace Vellalia.eSankey.Calculation.DomainModel.Processes
{
    public interface IProcessRepository
    {
        bool TryGetProcess(ModelId modelId, ProcessId processId, out Process process);
        IEnumerable<ProcessId> GetProcesses(ModelId modelId);

        void SetProcessError(ModelId modelId, ProcessId processId, string message);
    }
}
