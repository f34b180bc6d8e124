/*
 * Serves a plug-in every host service over one InMemoryDocument. The class implements each service
 * interface itself, and every service property returns this same object. The methods shown ignore
 * the DocumentId they receive and work on Document. Reads search the document's lists and return
 * ToList copies, so a caller can keep iterating while the host adds or removes items. Writes go
 * straight into those lists, which Program reads back for display. The Control given to the
 * constructor supplies the window handle and bounds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vellalia.eSankey.Plugin.Contract;
using Vellalia.eSankey.Plugin.Contract.DomainModel;
using Vellalia.eSankey.Plugin.Contract.DomainModel.Document;
using Vellalia.eSankey.Plugin.Contract.UserInterface;
using Vellalia.eSankey.Plugin.Contract.UserInterface.Clipboard;

namespace CalculationHostExample
{
    /// <summary>
    /// The host's services over one in-memory document, with the given window as the
    /// application's window. The host refuses computed flows with a negative quantity or on an
    /// arrow it does not know; the others are created.
    /// </summary>
    public class InMemoryPluginHost : IPluginHost, IDocumentService, IArrowService, IEntryService, IFlowService,
        IProcessService, IUnitService, IUserInterfaceService, IClipboardService
    {
        /// <summary>
        /// The failure types that TryCreateComputedFlows reports. Each one also keys the generic
        /// reason in the result's GenericFailureReasonsByFailureType.
        /// </summary>
        public const string NegativeQuantity = "NegativeQuantity";
        public const string UnknownArrow = "UnknownArrow";

        private readonly Control m_Window;

        public InMemoryPluginHost(InMemoryDocument document, Control window)
        {
            Document = document ?? throw new ArgumentNullException(nameof(document));
            m_Window = window ?? throw new ArgumentNullException(nameof(window));
        }

        public InMemoryDocument Document { get; }

        /// <summary>
        /// Set by SetDocumentModified and never cleared in this class.
        /// </summary>
        public bool Modified { get; private set; }

        public IDocumentService Documents => this;
        public IArrowService Arrows => this;
        public IEntryService Entries => this;
        public IFlowService Flows => this;
        public IProcessService Processes => this;
        public IUnitService Units => this;
        public IUserInterfaceService UserInterface => this;
        public IClipboardService ClipboardService => this;

        public event EventHandler<DocumentOpenedEventArgs> DocumentOpened;
        public event EventHandler<DocumentClosedEventArgs> DocumentClosed;
        public event EventHandler<DocumentLoadEventArgs> DocumentLoad;
        public event EventHandler<DocumentSaveEventArgs> DocumentSave;
        public event EventHandler<DocumentActivatedEventArgs> DocumentActivated;
        public event EventHandler<CopyToClipboardEventArgs> CopyToClipboard;
        public event EventHandler<PasteFromClipboardEventArgs> PasteFromClipboard;

        public void SetDocumentModified(DocumentId documentId)
        {
            Modified = true;
        }

        public bool TryGetArrow(DocumentId documentId, ArrowId arrowId, out IArrow arrow)
        {
            // A linear search. A miss returns false with a null out value; every Try method here
            // behaves this way.
            arrow = Document.Arrows.FirstOrDefault(a => a.Id == arrowId);
            return arrow != null;
        }

        public IEnumerable<EntryId> GetEntries(DocumentId documentId) => Document.Entries.Select(e => e.Id).ToList();

        public IEnumerable<IEntry> GetConcreteEntries(DocumentId documentId) => Document.Entries.ToList();

        public bool TryGetEntry(DocumentId documentId, EntryId entryId, out IEntry entry)
        {
            entry = Document.Entries.FirstOrDefault(e => e.Id == entryId);
            return entry != null;
        }

        public bool TryGetSelectedEntry(DocumentId documentId, out IEntry entry)
        {
            return TryGetEntry(documentId, Document.SelectedEntry, out entry);
        }

        public IEnumerable<IFlow> GetFlows(DocumentId documentId) => Document.Flows.ToList();

        /// <summary>
        /// A given arrowId narrows the result to that arrow's flows, while null returns the flows
        /// of all arrows. Both cases go through the private GetFlows below.
        /// </summary>
        public IEnumerable<IFlow> GetManualFlows(DocumentId documentId, ArrowId arrowId = null) => GetFlows(Source.Manual, arrowId);

        public IEnumerable<IFlow> GetComputedFlows(DocumentId documentId, ArrowId arrowId = null) => GetFlows(Source.Computed, arrowId);

        public IFlowCreationResult TryCreateComputedFlows(DocumentId documentId, IEnumerable<IFlow> flows)
        {
            var result = new FlowCreationResult();
            // Each flow is judged on its own, and valid flows are added even when others fail.
            // Example: three flows, one with quantity -5, add two Computed flows and return a
            // result with one failure whose Succeeded is false.
            foreach (var flow in flows)
            {
                // The arrow check comes first, so a flow with a negative quantity on an unknown
                // arrow is reported only as UnknownArrow.
                if (Document.Arrows.All(a => a.Id != flow.ArrowId))
                {
                    result.Fail(flow, UnknownArrow, "The arrow of the flow does not exist.");
                }
                else if (flow.Quantity.Quantity < 0)
                {
                    result.Fail(flow, NegativeQuantity, "A flow cannot have a negative quantity.");
                }
                else
                {
                    // A new document Flow is created with Source.Computed, whatever the incoming
                    // flow's source, and it keeps the quantity object as passed.
                    Document.Flows.Add(new InMemoryDocument.Flow(Source.Computed, flow.EntryId, flow.ArrowId, flow.Quantity));
                }
            }
            return result;
        }

        public void DeleteComputedFlows(DocumentId documentId)
        {
            // Removes the computed flows of every arrow in one pass and leaves the manual ones in
            // place.
            Document.Flows.RemoveAll(f => f.Source == Source.Computed);
        }

        /// <summary>
        /// The entered flows of the arrows (of the one entry, where one is given) give way to the
        /// calculation.
        /// </summary>
        public void SetFlowsToCalculated(DocumentId documentId, IEnumerable<Tuple<ArrowId, EntryId>> flows)
        {
            foreach (var flow in flows)
            {
                // A null entry id removes every manual flow on the arrow; otherwise only that
                // entry's manual flows are removed. Example: (arrow A, null) drops both A's water
                // and air flows, while (arrow A, water) drops only the water flow.
                Document.Flows.RemoveAll(f => f.Source == Source.Manual && f.ArrowId == flow.Item1 && (flow.Item2 == null || f.EntryId == flow.Item2));
            }
        }

        public IEnumerable<ProcessId> GetProcesses(DocumentId documentId) => Document.Processes.Select(p => p.Id).ToList();

        public bool TryGetProcess(DocumentId documentId, ProcessId processId, out IProcess process)
        {
            process = Document.Processes.FirstOrDefault(p => p.Id == processId);
            return process != null;
        }

        public void SetProcessError(DocumentId documentId, ProcessId processId, string message)
        {
            var process = Document.Processes.FirstOrDefault(p => p.Id == processId);
            // An unknown process id is ignored without error. A null message is stored as empty,
            // so Error never becomes null.
            if (process != null)
            {
                process.Error = message ?? string.Empty;
            }
        }

        public bool TryGetUnitType(DocumentId documentId, UnitTypeId unitTypeId, out IUnitType unitType)
        {
            unitType = Document.UnitTypes.FirstOrDefault(t => t.Id == unitTypeId);
            return unitType != null;
        }

        public bool TryGetBasicUnit(DocumentId documentId, UnitTypeId unitTypeId, out UnitId basicUnitId)
        {
            // The null-conditional operator yields null when the unit type is missing, and that
            // null becomes the false result.
            basicUnitId = Document.UnitTypes.FirstOrDefault(t => t.Id == unitTypeId)?.BasicUnit.Id;
            return basicUnitId != null;
        }

        public bool TryGetUnits(DocumentId documentId, UnitTypeId unitTypeId, out IEnumerable<UnitId> units)
        {
            var unitType = Document.UnitTypes.FirstOrDefault(t => t.Id == unitTypeId);
            // Each unit type has only its basic unit, so a found type always gives a one-element
            // list.
            units = unitType == null ? null : new[] { unitType.BasicUnit.Id };
            return unitType != null;
        }

        public bool TryGetUnit(DocumentId documentId, UnitId unitId, out IUnit unit)
        {
            // Units are not stored on their own, so the search runs over the basic units of all
            // unit types.
            unit = Document.UnitTypes.Select(t => t.BasicUnit).FirstOrDefault(u => u.Id == unitId);
            return unit != null;
        }

        /// <summary>
        /// Reading Handle creates the window handle if it does not exist yet, so this property
        /// belongs on the UI thread.
        /// </summary>
        public IntPtr ApplicationForm => m_Window.Handle;

        public bool UserInterfaceEnabled => true;

        public Rectangle CurrentWindowDimensions() => m_Window.Bounds;

        private IEnumerable<IFlow> GetFlows(Source source, ArrowId arrowId)
        {
            // Filters by source and, when arrowId is given, by arrow. The ToList snapshot is not
            // affected by later changes to the list.
            return Document.Flows.Where(f => f.Source == source && (arrowId == null || f.ArrowId == arrowId)).ToList();
        }

        private class FlowCreationResult : IFlowCreationResult
        {
            /// <summary>
            /// Keyed by the flow object as passed in, so failing the same flow twice keeps only the
            /// later failure.
            /// </summary>
            private readonly Dictionary<IFlow, FlowCreationFailure> m_Failures = new Dictionary<IFlow, FlowCreationFailure>();
            /// <summary>
            /// Holds one reason per failure type. The last reason stored wins, although each type
            /// is always given the same text here.
            /// </summary>
            private readonly Dictionary<string, string> m_Reasons = new Dictionary<string, string>();

            public IReadOnlyDictionary<IFlow, FlowCreationFailure> FailuresByFlow => m_Failures;
            public IReadOnlyDictionary<string, string> GenericFailureReasonsByFailureType => m_Reasons;
            /// <summary>
            /// True only when no flow was recorded as failed, and so also true for empty input.
            /// </summary>
            public bool Succeeded => m_Failures.Count == 0;

            public void Fail(IFlow flow, string failureType, string reason)
            {
                m_Failures[flow] = new FlowCreationFailure(flow, failureType, reason);
                m_Reasons[failureType] = reason;
            }
        }
    }
}
