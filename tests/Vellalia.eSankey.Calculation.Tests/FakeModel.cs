/*
 * Keeps a whole diagram in memory and serves it through the five repository interfaces that the
 * process-operations service reads and writes. Processes are stored as a name and a key, and
 * arrows are kept as a flat list. TryGetProcess rebuilds a Process on each call, taking its
 * incoming and outgoing arrow ids from that list, so arrows connected later appear in later
 * lookups. Saved specifications and operations go into public dictionaries that callers can
 * inspect. Entry lookups find nothing, process errors are discarded, and every method ignores its
 * ModelId argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.eSankey.Calculation;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Automatic;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Difference;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Ignore;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Merge;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Split;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Sum;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Transform;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;

namespace Vellalia.eSankey.Calculation.Tests
{
    /// <summary>
    /// In-memory stand-in for the host's diagram: processes joined by arrows, plus the stored
    /// specifications and operations.
    /// </summary>
    internal class FakeModel : IProcessRepository, IArrowRepository, IProcessSpecificationRepository, IProcessOperationRepository, IEntryRepository
    {
        /// <summary>
        /// Configurations use this id. No method here compares model ids, so it only has to be
        /// passed along.
        /// </summary>
        public static readonly ModelId Id = new ModelId("model");

        /// <summary>
        /// Each process maps to a tuple of name and key; the key defaults to an empty string.
        /// </summary>
        private readonly Dictionary<ProcessId, Tuple<string, string>> m_Processes = new Dictionary<ProcessId, Tuple<string, string>>();
        private readonly List<Arrow> m_Arrows = new List<Arrow>();

        public Dictionary<ProcessId, ProcessSpecification> Specifications { get; } = new Dictionary<ProcessId, ProcessSpecification>();
        public Dictionary<ProcessId, ProcessOperation> Operations { get; } = new Dictionary<ProcessId, ProcessOperation>();

        public ProcessId AddProcess(string name, string key = "")
        {
            // Every process gets a new Guid, so two processes with the same name and key are still
            // distinct.
            var id = new ProcessId(Guid.NewGuid());
            m_Processes.Add(id, Tuple.Create(name, key));
            return id;
        }

        public ArrowId Connect(ProcessId source, ProcessId destination)
        {
            // Arrows are appended without any check, so two arrows between the same pair of
            // processes are allowed.
            var arrow = new Arrow(new ArrowId(Guid.NewGuid()), source, destination, string.Empty);
            m_Arrows.Add(arrow);
            return arrow.Id;
        }

        /// <summary>
        /// The service and its seven operations joined as the container joins them.
        /// </summary>
        public ProcessOperationsService CreateService()
        {
            // The service is null at this point but is captured by the factory lambdas below. They
            // run only when the service calls them, after the assignment near the end has set
            // service. Calling any factory before that assignment would pass null to the converter
            // or validator.
            ProcessOperationsService service = null;
            // One domain service instance is shared by all seven converters.
            var domainService = new SpecifyProcessDomainService();
            var extensions = new IProcessOperationExtension[]
            {
                new SumExtension(() => new ConvertSumToSpecification(service, this, domainService), new SumBuilder(), () => new SumValidator(service)),
                new SplitExtension(() => new ConvertSplitToSpecification(service, this, domainService), new SplitBuilder(), () => new SplitValidator(service)),
                new MergeExtension(() => new ConvertMergeToSpecification(service, this, domainService), new MergeBuilder(), () => new MergeValidator(service)),
                new TransformExtension(() => new ConvertTransformToSpecification(service, this, domainService), new TransformBuilder(), () => new TransformValidator(service)),
                new DifferenceExtension(() => new ConvertDifferenceToSpecification(service, this, domainService), new DifferenceBuilder(), () => new DifferenceValidator(service)),
                new IgnoreExtension(() => new ConvertIgnoreToSpecification(service, this, domainService), new IgnoreBuilder(), () => new IgnoreValidator()),
                new AutomaticExtension(() => new ConvertAutomaticToSpecification(service, this, domainService), new AutomaticBuilder(), () => new AutomaticValidator()),
            };
            // The model fills every repository parameter, so all reads and saves by the service
            // land in this object.
            service = new ProcessOperationsService(this, this, this, extensions, this, this);
            return service;
        }

        public bool TryGetProcess(ModelId modelId, ProcessId processId, out Process process)
        {
            process = null;
            // An unknown id returns false and leaves process null.
            if (!m_Processes.TryGetValue(processId, out var nameAndKey))
                return false;
            // The first arrow list holds the arrows that end at this process and the second holds
            // those that start at it. Both are computed from the arrow list at call time.
            process = new Process(processId, nameAndKey.Item1,
                m_Arrows.Where(a => a.DestinationNode == processId).Select(a => a.Id).ToList(),
                m_Arrows.Where(a => a.SourceNode == processId).Select(a => a.Id).ToList(),
                nameAndKey.Item2);
            return true;
        }

        /// <summary>
        /// Returns the live key collection rather than a copy, so adding a process while
        /// enumerating it throws.
        /// </summary>
        public IEnumerable<ProcessId> GetProcesses(ModelId modelId) => m_Processes.Keys;

        public void SetProcessError(ModelId modelId, ProcessId processId, string message)
        {
        }

        /// <summary>
        /// Unknown ids are skipped. The result follows the order of the arrow list, not the order
        /// of arrowIds.
        /// </summary>
        public IEnumerable<Arrow> GetArrows(ModelId modelId, IEnumerable<ArrowId> arrowIds) => m_Arrows.Where(a => arrowIds.Contains(a.Id)).ToList();

        public bool TryGetSpecification(ModelId modelId, ProcessId processId, out ProcessSpecification specification) => Specifications.TryGetValue(processId, out specification);

        /// <summary>
        /// Keyed by ProcessId, so saving again for the same process replaces the earlier
        /// specification.
        /// </summary>
        public void Save(ModelId modelId, ProcessSpecification processSpecification) => Specifications[processSpecification.ProcessId] = processSpecification;

        /// <summary>
        /// Implemented explicitly because two interfaces declare Delete with the same signature;
        /// each removes from its own dictionary.
        /// </summary>
        void IProcessSpecificationRepository.Delete(ModelId modelId, ProcessId processId) => Specifications.Remove(processId);

        public bool TryGetProcessOperationForProcess(ModelId modelId, ProcessId processId, out ProcessOperation processOperation) => Operations.TryGetValue(processId, out processOperation);

        public void Save(ModelId modelId, ProcessOperation processOperation) => Operations[processOperation.ProcessId] = processOperation;

        void IProcessOperationRepository.Delete(ModelId modelId, ProcessId processId) => Operations.Remove(processId);

        /// <summary>
        /// The model has no entries, so entry lookups below always fail.
        /// </summary>
        public EntryId[] GetEntries(ModelId modelId) => new EntryId[0];

        public bool TryGetEntry(ModelId modelId, EntryId entryId, out Entry entry)
        {
            entry = null;
            return false;
        }

        public bool TryFindByName(ModelId modelId, string name, out Entry result)
        {
            result = null;
            return false;
        }

        public void Save(ModelId modelId, Entry entry)
        {
        }

        public bool TryGetSelectedEntry(ModelId modelId, out IEntry entry)
        {
            entry = null;
            return false;
        }
    }
}
