using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using Vellalia.eSankey.Calculation.DomainModel.Properties;
using Vellalia.eSankey.Calculation.Engine.Engine;
using Vellalia.eSankey.Calculation.Engine.ResultService;
using Vellalia.eSankey.Calculation.UI.Entries;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    /// <summary>
    /// What the specification editor shows for one process: the process, its arrows, a copy of its
    /// specification (a new one when it has none), the entries with the recently used ones, the
    /// properties and the errors of the last calculation. Only SaveProcessSpecification stores
    /// the edited copy.
    /// </summary>
    internal class EditProcessSpecificationViewModel
    {
        private readonly ModelId m_ModelId;
        private readonly IProcessSpecificationModelRepository m_Repository;
        private readonly IResultService m_ResultService;

        public EditProcessSpecificationViewModel(ModelId modelId, ProcessId processId,
            IProcessSpecificationModelRepository processSpecificationModelRepository,
            IProcessSpecificationRepository processSpecificationRepository, IEntryRepository entryRepository,
            IMruEntryService mruEntryService, IResultService resultService)
        {
            m_ModelId = modelId ?? throw new ArgumentNullException(nameof(modelId));
            m_Repository = processSpecificationModelRepository ?? throw new ArgumentNullException(nameof(processSpecificationModelRepository));
            m_ResultService = resultService ?? throw new ArgumentNullException(nameof(resultService));

            Node = m_Repository.GetProcess(modelId, processId);
            m_Repository.GetInputAndOutputArrows(modelId, Node, out var incomingArrows, out var outgoingArrows);
            IncomingArrows = incomingArrows.ToList();
            OutgoingArrows = outgoingArrows.ToList();

            var specification = processSpecificationRepository.TryGetSpecification(modelId, processId, out var stored)
                ? Copy(stored)
                : DomainModel.ProcessSpecifications.ProcessSpecification.CreateForProcess(processId);
            Specification = new ProcessSpecificationModel(specification);
            Entries = new EntryCollectionWithMru(modelId, entryRepository, mruEntryService);
            Properties = DefaultPropertyCollection.Create();

            var flows = m_ResultService.GetResults(modelId).Flows[0, 0, 0] ?? new Dictionary<ArrowEntry, CalculatedFlow>();
            var incoming = IncomingArrows.Select(a => a.Id).ToList();
            var outgoing = OutgoingArrows.Select(a => a.Id).ToList();
            foreach (var item in Specification.DataSet.Inputs.Values.Concat(Specification.DataSet.Outputs.Values))
            {
                var side = Specification.DataSet.Inputs.ContainsKey(item.Id) ? incoming : outgoing;
                var quantities = flows.Where(f => f.Key.EntryId == item.EntryId && (f.Key.ArrowId == item.LinkGroupId ||
                    (item.LinkGroupId == Specification.Interface.AllArrows && side.Contains(f.Key.ArrowId)))).Select(f => f.Value.Quantity).ToList();
                if (quantities.Count > 0)
                {
                    ExcelValues[ProcessItemId.New(processId, item.Id)] = quantities.Sum();
                }
            }
        }

        public ProcessModel Node { get; }

        public IEnumerable<ArrowModel> IncomingArrows { get; }

        public IEnumerable<ArrowModel> OutgoingArrows { get; }

        public ProcessSpecificationModel Specification { get; }

        public IEntryCollectionWithMru Entries { get; }

        public PropertyCollection Properties { get; }

        /// <summary>
        /// The value of each input and output item after the last calculation, by process and item:
        /// its entry's calculated flow on its arrow, summed over its side's arrows for an item on
        /// all of them. Items without a calculated flow have none.
        /// </summary>
        public Dictionary<ProcessItemId, double> ExcelValues { get; } = new Dictionary<ProcessItemId, double>();

        /// <summary>
        /// The errors the last calculation reported for the process; empty when there was none.
        /// </summary>
        public List<ICalculationError> GetErrors(ProcessId processId)
        {
            var results = m_ResultService.GetResults(m_ModelId);
            if (!results.TryGetDefaults(out var context))
            {
                return new List<ICalculationError>();
            }
            var net = results.FindNet(context.NetIndex);
            if (net == null || !net.Transitions.TryGetValue(processId, out var transition))
            {
                return new List<ICalculationError>();
            }
            return results.GetStatus(context, transition).Errors.ToList();
        }

        public void SaveProcessSpecification()
        {
            m_Repository.SaveProcessSpecification(m_ModelId, Specification);
        }

        /// <summary>
        /// A deep copy, so that edits cancelled in the dialog leave the stored specification as it
        /// was.
        /// </summary>
        private static DomainModel.ProcessSpecifications.ProcessSpecification Copy(DomainModel.ProcessSpecifications.ProcessSpecification specification)
        {
            var serializer = new DataContractSerializer(typeof(DomainModel.ProcessSpecifications.ProcessSpecification));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, specification);
                stream.Position = 0;
                return (DomainModel.ProcessSpecifications.ProcessSpecification)serializer.ReadObject(stream);
            }
        }
    }
}
