/*
 * Gives the host the flows of one arrow as sankey flows: the host's manual flows and then its
 * computed ones, each carrying its entry's name and colour, the quantity, and the unit and unit
 * type names. Flows whose entry the host cannot find are dropped. ChangeData raises
 * SankeyDataChanging and SankeyDataChanged for the document that matches a model id, with a change
 * delegate run between them. The action manager routes its flow-altering actions through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.Core;
using Vellalia.eSankey.Plugin.Contract;
using Vellalia.eSankey.Plugin.Contract.DomainModel;
using Vellalia.eSankey.Plugin.Contract.DomainModel.Document;
using Vellalia.eSankey.Plugin.Contract.UserInterface.Sankey;

namespace Vellalia.eSankey.Calculation.UI.Integration
{
    /// <summary>
    /// Supplies the flows an arrow shows in the sankey diagram, entered and calculated ones alike,
    /// and tells the host before and after an action of the plug-in changes them.
    /// </summary>
    [IoC]
    internal class CalculationSankeyManager : ISankeyManager
    {
        /// <summary>
        /// Returned for every document by GetSelectedProviderId.
        /// </summary>
        internal const string ProviderId = "vellalia.esankey.calculation";

        private readonly IPluginHost m_Host;

        public CalculationSankeyManager(IPluginHost host)
        {
            // A null host is rejected here, so the later calls use m_Host without checks.
            m_Host = host ?? throw new ArgumentNullException(nameof(host));
        }

        public event EventHandler<SankeyDataChangingEventArgs> SankeyDataChanging;
        public event EventHandler<SankeyDataChangedEventArgs> SankeyDataChanged;
        public event EventHandler<SankeyModeChangingEventArgs> SankeyModeChanging;
        public event EventHandler<SankeyModeChangedEventArgs> SankeyModeChanged;

        public IEnumerable<ISankeyFlow> GetFlows(DocumentId documentId, ArrowId arrowId, IDictionary<string, object> parameters)
        {
            // Manual flows come first, then computed ones. CreateFlow returns null for an unknown
            // entry, and the Where drops those. The parameters argument is not read. ToList hands
            // the host a finished list rather than a lazy query.
            return m_Host.Flows.GetManualFlows(documentId, arrowId)
                .Concat(m_Host.Flows.GetComputedFlows(documentId, arrowId))
                .Select(f => CreateFlow(documentId, f))
                .Where(f => f != null)
                .ToList();
        }

        public string GetSelectedProviderId(DocumentId documentId)
        {
            return ProviderId;
        }

        /// <summary>
        /// Runs a change of the model's flows between SankeyDataChanging and SankeyDataChanged.
        /// </summary>
        internal void ChangeData(ModelId modelId, System.Action change)
        {
            // The document id is built from the model id's text through HostIds.
            var documentId = HostIds.ToDocument(modelId);
            SankeyDataChanging?.Invoke(this, new SankeyDataChangingEventArgs(documentId));
            // There is no try/finally: if the change throws, SankeyDataChanged is not raised and
            // the exception reaches the caller.
            change();
            SankeyDataChanged?.Invoke(this, new SankeyDataChangedEventArgs(documentId));
        }

        private ISankeyFlow CreateFlow(DocumentId documentId, IFlow flow)
        {
            // Null tells GetFlows to skip this flow.
            if (!m_Host.Entries.TryGetEntry(documentId, flow.EntryId, out var entry))
            {
                return null;
            }
            // The unit name is empty when the host does not know the flow's unit. The unit type
            // name is empty when the entry has none or the host does not know it.
            var unitName = m_Host.Units.TryGetUnit(documentId, flow.Quantity.UnitId, out var unit) ? unit.Name : string.Empty;
            var unitTypeName = entry.UnitTypeId != null && m_Host.Units.TryGetUnitType(documentId, entry.UnitTypeId, out var unitType) ? unitType.Name : string.Empty;
            // Uses flow.Quantity, the flow's own unit, not its basic-unit quantity.
            return new SankeyFlow(entry, flow.Quantity.Quantity, unitName, unitTypeName);
        }

        private class SankeyFlow : ISankeyFlow
        {
            public SankeyFlow(IEntry entry, double quantity, string unitName, string unitTypeName)
            {
                Entry = entry;
                Name = entry.Name;
                NetColor = entry.Color;
                Quantity = quantity;
                UnitName = unitName;
                UnitTypeName = unitTypeName;
            }

            public string Name { get; }
            public double Quantity { get; }
            public string UnitName { get; }
            public string UnitTypeName { get; }
            public EntryColor NetColor { get; }
            public IEntry Entry { get; }
        }
    }
}
