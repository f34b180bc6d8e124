/*
 * Looks up process operations and validates and saves them for the processes of a model, and
 * answers structural questions about a process's arrows and neighbours. It combines the entry,
 * process, operation, specification and arrow repositories with a table of operation extensions
 * keyed by operation type id. Saving and validating pick an extension from that table. The builder
 * produces the stored operation, the converter produces the matching process specification, and
 * the validator judges a process in a direction. Missing processes generally yield false or empty
 * results rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations
{
    [IoC]
    internal class ProcessOperationsService : IProcessOperationsService
    {
        private readonly IEntryRepository m_EntryRepository;
        private readonly IProcessOperationRepository m_ProcessOperationRepository;
        private readonly IProcessRepository m_ProcessRepository;
        /// <summary>
        /// Keyed by each extension's Id. Used by Save and Validate to find the builder, converter
        /// and validator for an operation type.
        /// </summary>
        private readonly Dictionary<ProcessOperationId, IProcessOperationExtension> m_ProcessOperationExtensions;
        private readonly IProcessSpecificationRepository m_ProcessSpecificationRepository;
        private readonly IArrowRepository m_ArrowRepository;

        public ProcessOperationsService(IEntryRepository entryRepository,
            IProcessOperationRepository processOperationRepository, IProcessRepository processRepository,
            IEnumerable<IProcessOperationExtension> processOperationExtensions,
            IProcessSpecificationRepository processSpecificationRepository, IArrowRepository arrowRepository)
        {
            if (entryRepository == null)
                throw new ArgumentNullException("entryRepository");
            if (processOperationRepository == null)
                throw new ArgumentNullException("processOperationRepository");
            if (processRepository == null)
                throw new ArgumentNullException("processRepository");
            m_EntryRepository = entryRepository;
            m_ProcessOperationRepository = processOperationRepository;
            m_ProcessRepository = processRepository;
            m_ProcessSpecificationRepository = processSpecificationRepository;
            m_ArrowRepository = arrowRepository;
            // ToDictionary throws ArgumentException if two extensions share the same Id, so each
            // operation type may be registered once only.
            m_ProcessOperationExtensions = processOperationExtensions.ToDictionary(k => k.Id);
        }

        /// <summary>
        /// Returns true only when the process has no operation of any type, the process exists, and
        /// a stored specification reports IsSpecified. The process is looked up only to confirm it
        /// exists.
        /// </summary>
        public bool HasAdvancedSpecification(ProcessInfo configuration)
        {
            ProcessOperation operationConfiguration;
            // The type argument is inferred as ProcessOperation, so any stored operation counts
            // and makes the result false.
            if (TryGetProcessOperationForProcess(configuration, out operationConfiguration))
                return false;
            Process process;
            if (!m_ProcessRepository.TryGetProcess(configuration.ModelId, configuration.ProcessId, out process))
                return false;

            ProcessSpecification processSpecification;
            return m_ProcessSpecificationRepository.TryGetSpecification(configuration.ModelId, configuration.ProcessId,
                                                                        out processSpecification) &&
                   processSpecification.IsSpecified;
        }

        /// <summary>
        /// A process counts as multiply connected when two or more incoming arrows share a source
        /// node, or two or more outgoing arrows share a destination node. For example, two arrows
        /// from A into P form a group of size 2, so the result is true.
        /// </summary>
        public bool HasMultipleArrowsConnectingToTheSameProcess(ProcessInfo configuration)
        {
            Process process;
            if (!m_ProcessRepository.TryGetProcess(configuration.ModelId, configuration.ProcessId, out process))
                return false;
            if (m_ArrowRepository.GetArrows(configuration.ModelId, process.IncomingArrowIds).GroupBy(x => x.SourceNode).Any(y => y.Count() > 1))
                return true;
            if (m_ArrowRepository.GetArrows(configuration.ModelId, process.OutgoingArrowIds).GroupBy(x => x.DestinationNode).Any(y => y.Count() > 1))
                return true;
            return false;
        }

        /// <summary>
        /// Throws on a null configuration. Returns true only if an operation is stored for the
        /// process and it is of type T. A stored operation of another subtype yields false and a
        /// null out value.
        /// </summary>
        public bool TryGetProcessOperationForProcess<T>(ProcessInfo configuration, out T processOperationInfo)
            where T : ProcessOperation
        {
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            ProcessOperation processOperation;
            if (m_ProcessOperationRepository.TryGetProcessOperationForProcess(configuration.ModelId, configuration.ProcessId,out processOperation))
            {
                processOperationInfo = processOperation as T;
                return processOperationInfo != null;
            }
            processOperationInfo = null;
            return false;
        }

        /// <summary>
        /// Processes without a stored operation are skipped. The result keeps the order of the
        /// input ids.
        /// </summary>
        public IEnumerable<ProcessOperation> GetProcessOperations(ModelId modelId, IEnumerable<ProcessId> processes)
        {
            List<ProcessOperation> configurations = new List<ProcessOperation>();
            foreach (ProcessId processId in processes)
            {
                ProcessOperation operation;
                if (TryGetProcessOperationForProcess(new ProcessInfo(modelId, processId), out operation))
                    configurations.Add(operation);
            }
            return configurations;
        }

        /// <summary>
        /// When no operation is stored, the out value is ToOutput and the result is false.
        /// </summary>
        public bool TryGetDirectionForProcess(ProcessInfo configuration, out SpecificationDirection direction)
        {
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            ProcessOperation processOperation;
            if (m_ProcessOperationRepository.TryGetProcessOperationForProcess(configuration.ModelId, configuration.ProcessId, out processOperation))
            {
                direction = processOperation.Direction;
                return true;
            }
            direction = SpecificationDirection.ToOutput;
            return false;
        }

        /// <summary>
        /// Returns an empty list when the process is not found.
        /// </summary>
        public IEnumerable<ArrowId> GetIncomingArrowIds(ProcessInfo configuration)
        {
            Process process;
            if (m_ProcessRepository.TryGetProcess(configuration.ModelId, configuration.ProcessId, out process))
                return process.IncomingArrowIds;
            else
                return new List<ArrowId>();
        }

        /// <summary>
        /// Returns an empty list when the process is not found.
        /// </summary>
        public IEnumerable<ArrowId> GetOutgoingArrowIds(ProcessInfo configuration)
        {
            Process process;
            if (m_ProcessRepository.TryGetProcess(configuration.ModelId, configuration.ProcessId, out process))
                return process.OutgoingArrowIds;
            else
                return new List<ArrowId>();
        }

        public IEntry GetEntry(ModelId modelId, EntryId entryId)
        {
            Entry entry;
            // The Boolean result of the lookup is ignored. What is returned on a miss is whatever
            // the repository writes to the out value.
            m_EntryRepository.TryGetEntry(modelId, entryId, out entry);
            return entry;
        }

        public void Save(SaveProcessOperation saveProcessOperation)
        {
            // The indexer throws KeyNotFoundException when no extension is registered for the
            // configuration's operation type id.
            IProcessOperationExtension operationExtension = m_ProcessOperationExtensions[saveProcessOperation.Configuration.Id];
            // Both the operation and the specification are built before anything is saved. An
            // exception from the builder or the converter therefore leaves both repositories
            // untouched.
            ProcessOperation processOperation = operationExtension.Builder.Create(saveProcessOperation.Configuration);
            ProcessSpecification specification = operationExtension.Convertor.Convert(saveProcessOperation.Configuration);

            // The specification is saved before the operation.
            m_ProcessSpecificationRepository.Save(saveProcessOperation.Configuration.ModelId, specification);
            m_ProcessOperationRepository.Save(saveProcessOperation.Configuration.ModelId, processOperation);
        }

        public ValidationResult Validate(ProcessOperationId id, ProcessInfo processInfo, SpecificationDirection direction)
        {
            // Validation is delegated to the extension registered for the operation type id. An
            // unregistered id throws KeyNotFoundException.
            return m_ProcessOperationExtensions[id].Validator.Validate(processInfo, direction);
        }

        /// <summary>
        /// Validates each operation with its own type, process and direction, and maps the
        /// operation to its result. An operation equal to one already added makes Dictionary.Add
        /// throw ArgumentException.
        /// </summary>
        public IDictionary<ProcessOperation, ValidationResult> Validate(ModelId modelId,
            IEnumerable<ProcessOperation> processOperations)
        {
            Dictionary<ProcessOperation, ValidationResult> dictionary =
                new Dictionary<ProcessOperation, ValidationResult>();

            foreach (var processOperation in processOperations)
            {
                var result = Validate(processOperation.Id, new ProcessInfo(modelId, processOperation.ProcessId),
                                      processOperation.Direction);
                dictionary.Add(processOperation, result);
            }
            return dictionary;
        }

        /// <summary>
        /// Collects the source processes of all incoming arrows and checks them for repeated Name
        /// and Key pairs. A process that cannot be found gives false.
        /// </summary>
        public bool HasIncomingProcessesWithNonUniqueNameKeyCombinations(ProcessInfo processInfo)
        {
            Process process;
            if (!m_ProcessRepository.TryGetProcess(processInfo.ModelId, processInfo.ProcessId, out process))
                return false;

            // Filled by the helper with every neighbouring process that can be found.
            IList<Process> processes = new List<Process>();
            IEnumerable<ProcessId> incomingProcessIds =
                m_ArrowRepository.GetArrows(processInfo.ModelId, process.IncomingArrowIds).Select(x => x.SourceNode);
            return HasProcessesWithNonUniqueNameKeyCombination(processInfo, incomingProcessIds, processes);
        }

        /// <summary>
        /// Outgoing counterpart: checks the destination processes of all outgoing arrows.
        /// </summary>
        public bool HasOutgoingProcessesWithNonUniqueNameKeyCombinations(ProcessInfo processInfo)
        {
            Process process;
            if (!m_ProcessRepository.TryGetProcess(processInfo.ModelId, processInfo.ProcessId, out process))
                return false;

            IList<Process> processes = new List<Process>();
            IEnumerable<ProcessId> outgoingProcessIds =
	            m_ArrowRepository
		            .GetArrows(processInfo.ModelId, process.OutgoingArrowIds)
		            .Select(x => x.DestinationNode);
            return HasProcessesWithNonUniqueNameKeyCombination(processInfo, outgoingProcessIds, processes);
        }

        /// <summary>
        /// Adds each process that can be found to the given list, groups the list by Name, then
        /// within each group of two or more groups again by Key. Returns true if any Name and Key
        /// pair occurs more than once. Example: two neighbours named Mill with keys 1 and 1 give
        /// true, keys 1 and 2 give false. The ids are not made distinct, so one neighbour linked by
        /// two arrows is added twice and counts as a duplicate.
        /// </summary>
        private bool HasProcessesWithNonUniqueNameKeyCombination(ProcessInfo processInfo,
                                                                 IEnumerable<ProcessId> processIds,
                                                                 IList<Process> processes)
        {
            foreach (var incomingProcessId in processIds)
            {
                Process incomingProcess;
                if (m_ProcessRepository.TryGetProcess(processInfo.ModelId, incomingProcessId, out incomingProcess))
                    processes.Add(incomingProcess);
            }

            foreach (var setOfProcessesWithSameName in processes.GroupBy(x => x.Name).Where(x => x.Count() > 1))
            {
                if (
                    setOfProcessesWithSameName.GroupBy(x => x.Key).Any(x => x.Count() > 1))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
