/*
 * Adapts the host's services to the calculation's repository interfaces. Each method turns the
 * model id into the matching document id and converts the other ids with HostIds. It then calls
 * the host and builds domain objects from the answer. The entry repository also joins the host's
 * entry data with the calculation's own entry records kept in DocumentDataRepository, so an entry
 * id keeps one Entry instance that each lookup refreshes. Flow quantities are read in the basic
 * unit when the host gives one, and computed flows go back through ComputedFlow.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.DomainModel.Units;
using Vellalia.eSankey.Plugin.Contract;
using Host = Vellalia.eSankey.Plugin.Contract.DomainModel;

namespace Vellalia.eSankey.Calculation.UI.Integration
{
    /// <summary>
    /// The host's processes, with their arrows, as the calculation sees them.
    /// </summary>
    [IoC]
    internal class HostProcessRepository : IProcessRepository
    {
        private readonly IPluginHost m_Host;

        public HostProcessRepository(IPluginHost host)
        {
            m_Host = host ?? throw new ArgumentNullException(nameof(host));
        }

        public bool TryGetProcess(ModelId modelId, ProcessId processId, out Process process)
        {
            // The out value is null whenever false is returned.
            process = null;
            if (!m_Host.Processes.TryGetProcess(HostIds.ToDocument(modelId), HostIds.ToHost(processId), out var hostProcess))
            {
                return false;
            }
            // The arrow id lists are copied with ToList, so the Process holds a list rather than a
            // query over the host's collections.
            process = new Process(processId, hostProcess.Name,
                hostProcess.IncomingArrows.Select(HostIds.ToCalculation).ToList(),
                hostProcess.OutgoingArrows.Select(HostIds.ToCalculation).ToList(),
                hostProcess.Key);
            return true;
        }

        public IEnumerable<ProcessId> GetProcesses(ModelId modelId)
        {
            // Materialised, so the result no longer depends on the host's collection.
            return m_Host.Processes.GetProcesses(HostIds.ToDocument(modelId)).Select(HostIds.ToCalculation).ToList();
        }

        public void SetProcessError(ModelId modelId, ProcessId processId, string message)
        {
            m_Host.Processes.SetProcessError(HostIds.ToDocument(modelId), HostIds.ToHost(processId), message);
        }
    }

    /// <summary>
    /// The host's arrows; arrows the host does not know are left out.
    /// </summary>
    [IoC]
    internal class HostArrowRepository : IArrowRepository
    {
        private readonly IPluginHost m_Host;

        public HostArrowRepository(IPluginHost host)
        {
            m_Host = host ?? throw new ArgumentNullException(nameof(host));
        }

        /// <summary>
        /// Arrows the host does not know are skipped, so the result can be shorter than arrowIds.
        /// Its order follows arrowIds.
        /// </summary>
        public IEnumerable<Arrow> GetArrows(ModelId modelId, IEnumerable<ArrowId> arrowIds)
        {
            var arrows = new List<Arrow>();
            foreach (var arrowId in arrowIds)
            {
                if (m_Host.Arrows.TryGetArrow(HostIds.ToDocument(modelId), HostIds.ToHost(arrowId), out var arrow))
                {
                    // The source and target node ids become calculation ProcessIds; a null node id
                    // stays null.
                    arrows.Add(new Arrow(arrowId, HostIds.ToCalculation(arrow.SourceNode), HostIds.ToCalculation(arrow.TargetNode), arrow.Name));
                }
            }
            return arrows;
        }
    }

    /// <summary>
    /// The host's flows. The calculation works in the basic unit of each entry's unit type, so it
    /// reads the quantities in the basic unit and hands computed flows over in it.
    /// </summary>
    [IoC]
    internal class HostFlowRepository : IFlowRepository
    {
        private readonly IPluginHost m_Host;

        public HostFlowRepository(IPluginHost host)
        {
            m_Host = host ?? throw new ArgumentNullException(nameof(host));
        }

        public void DeleteCalculatedFlows(ModelId modelId)
        {
            m_Host.Flows.DeleteComputedFlows(HostIds.ToDocument(modelId));
        }

        public bool TryCreateComputedFlows(ModelId modelId, IEnumerable<Flow> flows, out IReadOnlyDictionary<string, string> messagesByType)
        {
            // Each domain flow is wrapped as a ComputedFlow whose Source reports Computed.
            var result = m_Host.Flows.TryCreateComputedFlows(HostIds.ToDocument(modelId), flows.Select(f => (Host.IFlow)new ComputedFlow(f)).ToList());
            // On success the messages are null. On failure a missing reason map becomes an empty
            // dictionary, so callers always have one to read.
            messagesByType = result.Succeeded ? null : result.GenericFailureReasonsByFailureType ?? new Dictionary<string, string>();
            return result.Succeeded;
        }

        public IEnumerable<Flow> GetManualFlows(ModelId modelId, ArrowId arrowId)
        {
            // Tagged Manual; GetComputedFlows below tags the host's computed flows Calculated.
            return m_Host.Flows.GetManualFlows(HostIds.ToDocument(modelId), HostIds.ToHost(arrowId)).Select(f => ToFlow(f, FlowType.Manual)).ToList();
        }

        public IEnumerable<Flow> GetComputedFlows(ModelId modelId, ArrowId arrowId)
        {
            return m_Host.Flows.GetComputedFlows(HostIds.ToDocument(modelId), HostIds.ToHost(arrowId)).Select(f => ToFlow(f, FlowType.Calculated)).ToList();
        }

        private static Flow ToFlow(Host.IFlow flow, FlowType flowType)
        {
            // The basic-unit quantity is preferred, and Quantity is used when the host gives none.
            // The unit id follows the chosen quantity. For example, a flow of 2 whose basic-unit
            // value is 2000 becomes a Flow of 2000 in the basic unit.
            var quantity = flow.QuantityInBasicUnit ?? flow.Quantity;
            return new Flow(quantity.Quantity, flowType, HostIds.ToCalculation(flow.EntryId), HostIds.ToCalculation(flow.ArrowId), HostIds.ToCalculation(quantity.UnitId));
        }

        private class ComputedFlow : Host.IFlow
        {
            public ComputedFlow(Flow flow)
            {
                EntryId = HostIds.ToHost(flow.EntryId);
                ArrowId = HostIds.ToHost(flow.ArrowId);
                Quantity = new Host.Quantified(flow.Value, HostIds.ToHost(flow.UnitId));
            }

            public Host.Source Source => Host.Source.Computed;
            public Host.EntryId EntryId { get; }
            public Host.ArrowId ArrowId { get; }
            public Host.Quantified Quantity { get; }
            /// <summary>
            /// Returns the same value as Quantity, because computed values are already in the basic
            /// unit.
            /// </summary>
            public Host.Quantified QuantityInBasicUnit => Quantity;
        }
    }

    /// <summary>
    /// The host's entries with what the calculation keeps about them (type, boundary, read-only
    /// state). An entry is given in the basic unit of its unit type.
    /// </summary>
    [IoC]
    internal class HostEntryRepository : IEntryRepository
    {
        private readonly IPluginHost m_Host;
        private readonly DocumentDataRepository m_Documents;

        public HostEntryRepository(IPluginHost host, DocumentDataRepository documents)
        {
            m_Host = host ?? throw new ArgumentNullException(nameof(host));
            m_Documents = documents ?? throw new ArgumentNullException(nameof(documents));
        }

        public EntryId[] GetEntries(ModelId modelId)
        {
            return m_Host.Entries.GetEntries(HostIds.ToDocument(modelId)).Select(HostIds.ToCalculation).ToArray();
        }

        public bool TryGetEntry(ModelId modelId, EntryId entryId, out Entry entry)
        {
            entry = null;
            // A null entry id returns false without asking the host.
            if (entryId == null || !m_Host.Entries.TryGetEntry(HostIds.ToDocument(modelId), HostIds.ToHost(entryId), out var hostEntry))
            {
                return false;
            }
            entry = ToEntry(modelId, hostEntry);
            return true;
        }

        public bool TryFindByName(ModelId modelId, string name, out Entry result)
        {
            // Only concrete entries are searched, and the first one whose name matches exactly,
            // case included, wins.
            var hostEntry = m_Host.Entries.GetConcreteEntries(HostIds.ToDocument(modelId)).FirstOrDefault(e => e.Name == name);
            result = hostEntry == null ? null : ToEntry(modelId, hostEntry);
            return result != null;
        }

        public void Save(ModelId modelId, Entry entry)
        {
            // Stored under the entry's own Id, replacing any earlier record; the host save then
            // writes it with the document.
            m_Documents.GetData(modelId).Entries[entry.Id] = entry;
        }

        public bool TryGetSelectedEntry(ModelId modelId, out IEntry entry)
        {
            entry = null;
            if (!m_Host.Entries.TryGetSelectedEntry(HostIds.ToDocument(modelId), out var hostEntry))
            {
                return false;
            }
            // The out parameter is IEntry, but it receives the same merged Entry that TryGetEntry
            // returns.
            entry = ToEntry(modelId, hostEntry);
            return true;
        }

        private Entry ToEntry(ModelId modelId, Host.IEntry hostEntry)
        {
            // Snapshots the host's name, basic unit and colour for the merge.
            var sankeyEntry = new SankeyEntry(m_Host, HostIds.ToDocument(modelId), hostEntry);
            var entries = m_Documents.GetData(modelId).Entries;
            var id = HostIds.ToCalculation(hostEntry.Id);
            // A known entry is refreshed from the host and returned as the same instance, so its
            // calculation-only settings survive.
            if (entries.TryGetValue(id, out var entry))
            {
                entry.MergeWithSankeyEntry(sankeyEntry);
                return entry;
            }
            entry = new Entry(id, sankeyEntry);
            // A new entry is recorded so that later lookups reuse it and a save writes it out.
            entries.Add(id, entry);
            return entry;
        }

        private class SankeyEntry : ISankeyEntry
        {
            public SankeyEntry(IPluginHost host, Vellalia.eSankey.Plugin.Contract.DomainModel.Document.DocumentId documentId, Host.IEntry entry)
            {
                Name = entry.Name;
                // The unit name stays empty, and UnitId stays null, unless the entry has a unit
                // type with a basic unit that the host knows.
                UnitName = string.Empty;
                if (entry.UnitTypeId != null && host.Units.TryGetBasicUnit(documentId, entry.UnitTypeId, out var unitId))
                {
                    UnitId = HostIds.ToCalculation(unitId);
                    if (host.Units.TryGetUnit(documentId, unitId, out var unit))
                    {
                        UnitName = unit.Name;
                    }
                }
                // An empty HTML colour text gives Color.Empty. Any other text is parsed by
                // ColorTranslator.FromHtml.
                Color = string.IsNullOrEmpty(entry.Color.HtmlColor) ? Color.Empty : ColorTranslator.FromHtml(entry.Color.HtmlColor);
            }

            public string Name { get; }
            public string UnitName { get; }
            public UnitId UnitId { get; }
            public Color Color { get; }
        }
    }

    /// <summary>
    /// The basic units of the host's unit types.
    /// </summary>
    [IoC]
    internal class HostUnitRepository : IUnitRepository
    {
        private readonly IPluginHost m_Host;

        public HostUnitRepository(IPluginHost host)
        {
            m_Host = host ?? throw new ArgumentNullException(nameof(host));
        }

        public bool TryGetBasicUnit(ModelId modelId, UnitTypeId unitTypeId, out Unit basicUnit)
        {
            basicUnit = null;
            var documentId = HostIds.ToDocument(modelId);
            // The check short-circuits: it fails if the unit type has no basic unit, or if that
            // unit is unknown to the host.
            if (!m_Host.Units.TryGetBasicUnit(documentId, HostIds.ToHost(unitTypeId), out var unitId) ||
                !m_Host.Units.TryGetUnit(documentId, unitId, out var unit))
            {
                return false;
            }
            // Pairs the basic unit's converted id with its host name.
            basicUnit = new Unit(HostIds.ToCalculation(unitId), unit.Name);
            return true;
        }
    }
}
