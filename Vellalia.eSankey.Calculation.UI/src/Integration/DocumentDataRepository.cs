/*
 * Keeps one DocumentData per model in memory and serves the calculation's specification, process
 * operation, options and time frame repositories from it. GetData creates a record on first
 * access, so reading a model never seen adds an empty one. The constructor hooks the host's
 * document events. On save, the record is written with a DataContractSerializer into the
 * document's stream. On load, it is read back or replaced by empty data. On close, it is dropped.
 * HostEntryRepository fills Entries through GetData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Options;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using Vellalia.eSankey.Calculation.DomainModel.TimeFrames;
using Vellalia.eSankey.Plugin.Contract;
using Vellalia.eSankey.Plugin.Contract.DomainModel.Document;

namespace Vellalia.eSankey.Calculation.UI.Integration
{
    using Options = DomainModel.Options.Options;
    using ProcessSpecification = DomainModel.ProcessSpecifications.ProcessSpecification;
    using TimeFrame = DomainModel.TimeFrames.TimeFrame;

    /// <summary>
    /// What the calculation keeps of a document beyond the host's diagram.
    /// </summary>
    [DataContract(Namespace = "")]
    internal class DocumentData
    {
        /// <summary>
        /// Keyed by process id; saving again for a process replaces its specification.
        /// </summary>
        [DataMember]
        public Dictionary<ProcessId, ProcessSpecification> Specifications { get; private set; } = new Dictionary<ProcessId, ProcessSpecification>();

        [DataMember]
        public Dictionary<ProcessId, ProcessOperation> Operations { get; private set; } = new Dictionary<ProcessId, ProcessOperation>();

        [DataMember]
        public Dictionary<EntryId, Entry> Entries { get; private set; } = new Dictionary<EntryId, Entry>();

        /// <summary>
        /// Null until saved; TryGetOptions then reports false.
        /// </summary>
        [DataMember]
        public Options Options { get; set; }

        /// <summary>
        /// Null until saved; TryGetTimeFrame then reports false.
        /// </summary>
        [DataMember]
        public TimeFrame TimeFrame { get; set; }
    }

    /// <summary>
    /// Keeps the specifications, process operations, options, time frame and entry settings of
    /// each open document. They are written into the document when the host saves it and read
    /// back when it loads it; closing the document drops them.
    /// </summary>
    [IoC]
    internal class DocumentDataRepository : IProcessSpecificationRepository, IProcessOperationRepository, IOptionsRepository, ITimeFrameRepository
    {
        /// <summary>
        /// The name of the document stream that carries this data. Save and Load must use the same
        /// id, or a saved document loads back empty.
        /// </summary>
        internal const string StreamId = "Vellalia.eSankey.Calculation";

        /// <summary>
        /// Static and shared by every instance. Its stored shape is the [DataMember] properties of
        /// DocumentData.
        /// </summary>
        private static readonly DataContractSerializer s_Serializer = new DataContractSerializer(typeof(DocumentData));
        private readonly Dictionary<ModelId, DocumentData> m_Documents = new Dictionary<ModelId, DocumentData>();

        public DocumentDataRepository(IPluginHost host)
        {
            if (host == null)
            {
                throw new ArgumentNullException(nameof(host));
            }
            // The handlers are never removed, so the host's document service keeps this repository
            // reachable.
            host.Documents.DocumentSave += (sender, args) => Save(args);
            host.Documents.DocumentLoad += (sender, args) => Load(args);
            // Removing an id that was never added does nothing.
            host.Documents.DocumentClosed += (sender, args) => m_Documents.Remove(HostIds.ToModel(args.DocumentId));
        }

        public DocumentData GetData(ModelId modelId)
        {
            if (modelId == null)
            {
                throw new ArgumentNullException(nameof(modelId));
            }
            // For example, the first TryGetOptions on a new model adds an empty record and then
            // returns false.
            if (!m_Documents.TryGetValue(modelId, out var data))
            {
                data = new DocumentData();
                m_Documents.Add(modelId, data);
            }
            return data;
        }

        public bool TryGetSpecification(ModelId modelId, ProcessId processId, out ProcessSpecification specification)
        {
            return GetData(modelId).Specifications.TryGetValue(processId, out specification);
        }

        public void Save(ModelId modelId, ProcessSpecification processSpecification)
        {
            // Keyed by the specification's own ProcessId, so the caller supplies no process id.
            GetData(modelId).Specifications[processSpecification.ProcessId] = processSpecification;
        }

        /// <summary>
        /// Implemented explicitly because IProcessOperationRepository declares a Delete with the
        /// same signature.
        /// </summary>
        void IProcessSpecificationRepository.Delete(ModelId modelId, ProcessId processId)
        {
            GetData(modelId).Specifications.Remove(processId);
        }

        public bool TryGetProcessOperationForProcess(ModelId modelId, ProcessId processId, out ProcessOperation processOperation)
        {
            return GetData(modelId).Operations.TryGetValue(processId, out processOperation);
        }

        public void Save(ModelId modelId, ProcessOperation processOperation)
        {
            GetData(modelId).Operations[processOperation.ProcessId] = processOperation;
        }

        void IProcessOperationRepository.Delete(ModelId modelId, ProcessId processId)
        {
            GetData(modelId).Operations.Remove(processId);
        }

        public bool TryGetOptions(ModelId modelId, out Options options)
        {
            options = GetData(modelId).Options;
            // Null options count as none stored.
            return options != null;
        }

        public void Save(ModelId modelId, Options options)
        {
            GetData(modelId).Options = options;
        }

        public bool TryGetTimeFrame(ModelId modelId, out TimeFrame timeFrame)
        {
            timeFrame = GetData(modelId).TimeFrame;
            return timeFrame != null;
        }

        public void Save(ModelId modelId, TimeFrame timeFrame)
        {
            GetData(modelId).TimeFrame = timeFrame;
        }

        private void Save(DocumentSaveEventArgs args)
        {
            // A null stream means the host offers none for this id, and nothing is written.
            var stream = args.GetDataStream(StreamId);
            if (stream != null)
            {
                // GetData creates an empty record if needed, so a document with no calculation
                // data is still written, as an empty record.
                s_Serializer.WriteObject(stream, GetData(HostIds.ToModel(args.DocumentId)));
                // Flushed so that the written bytes are in the host's stream before the handler
                // returns.
                stream.Flush();
            }
        }

        /// <summary>
        /// A document saved without calculation data starts empty.
        /// </summary>
        private void Load(DocumentLoadEventArgs args)
        {
            var modelId = HostIds.ToModel(args.DocumentId);
            var stream = args.GetStream(StreamId);
            // Replaces any record already held for the model. An absent or zero-length stream
            // yields fresh, empty data instead of a read.
            m_Documents[modelId] = stream == null || stream.Length == 0 ? new DocumentData() : (DocumentData)s_Serializer.ReadObject(stream);
        }
    }
}
