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
        }

        public ProcessModel Node { get; }

        public IEnumerable<ArrowModel> IncomingArrows { get; }

        public IEnumerable<ArrowModel> OutgoingArrows { get; }

        public ProcessSpecificationModel Specification { get; }

        public IEntryCollectionWithMru Entries { get; }

        public PropertyCollection Properties { get; }

        /// <summary>
        /// Values of specification items taken from linked cells; none are linked here.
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
