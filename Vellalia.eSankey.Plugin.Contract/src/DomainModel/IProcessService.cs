/*
 * Per-document process access: list process ids, resolve one process Try-style, and attach an
 * error message to a process.
 */
using System.Collections.Generic;
using Vellalia.eSankey.Plugin.Contract.DomainModel.Document;

namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public interface IProcessService
    {
        IEnumerable<ProcessId> GetProcesses(DocumentId documentId);
        bool TryGetProcess(DocumentId documentId, ProcessId processId, out IProcess process);

        void SetProcessError(DocumentId documentId, ProcessId processId, string message);
    }
}
