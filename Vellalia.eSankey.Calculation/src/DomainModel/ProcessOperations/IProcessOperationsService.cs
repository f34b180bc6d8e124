/*
 * Service contract for process operations. Given a ProcessInfo, it reports on advanced
 * specifications, connected arrows, duplicate name-key combinations and the specification
 * direction, and it also fetches operations and entries, saves operations, and validates them.
 * SpecificationDirection has two distinct values.
 */
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations
{
    public interface IProcessOperationsService
    {
        bool HasAdvancedSpecification(ProcessInfo processInfo);
        bool HasMultipleArrowsConnectingToTheSameProcess(ProcessInfo processInfo);

        /// <summary>
        /// T is constrained to ProcessOperation, so a caller can ask for one specific operation
        /// subtype.
        /// </summary>
        bool TryGetProcessOperationForProcess<T>(ProcessInfo processInfo, out T processOperationInfo) where T : ProcessOperation;

        bool TryGetDirectionForProcess(ProcessInfo configuration, out SpecificationDirection direction);
        IEnumerable<ProcessOperation> GetProcessOperations(ModelId modelId, IEnumerable<ProcessId> processes);
        IEnumerable<ArrowId> GetIncomingArrowIds(ProcessInfo processInfo);
        IEnumerable<ArrowId> GetOutgoingArrowIds(ProcessInfo processInfo);

        IEntry GetEntry(ModelId modelId, EntryId entryId);
        void Save(SaveProcessOperation saveProcessOperation);

        bool HasIncomingProcessesWithNonUniqueNameKeyCombinations(ProcessInfo processInfo);
        bool HasOutgoingProcessesWithNonUniqueNameKeyCombinations(ProcessInfo processInfo);

        /// <summary>
        /// The single form needs the operation id, the process and the direction; the batch form
        /// returns one ValidationResult for each operation, keyed by the operation object.
        /// </summary>
        ValidationResult Validate(ProcessOperationId id, ProcessInfo processInfo, SpecificationDirection direction);
        IDictionary<ProcessOperation, ValidationResult> Validate(ModelId modelId, IEnumerable<ProcessOperation> processOperations);
    }

    public enum SpecificationDirection
    {
        ToOutput,
        ToInput,
        // The same values under the names the calculation UI uses.
        Output = ToOutput,
        Input = ToInput,
        /// <summary>
        /// InputToOutput equals ToOutput and OutputToInput equals ToInput, so printing such a value
        /// may give either name.
        /// </summary>
        InputToOutput = ToOutput,
        OutputToInput = ToInput
    }
}
