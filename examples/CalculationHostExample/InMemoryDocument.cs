/*
 * Holds a sankey model in plain public lists. Each Add or Connect method builds an item with a
 * fresh Guid-based id, appends it to its list and returns it. The nested classes implement the
 * contract's domain interfaces over those lists. A process keeps a reference to its document and
 * works out its arrows from the shared Arrows list on each read, so arrows connected later appear
 * without extra bookkeeping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.eSankey.Plugin.Contract.DomainModel;
using Vellalia.eSankey.Plugin.Contract.DomainModel.Document;

namespace CalculationHostExample
{
    /// <summary>
    /// A small sankey document: processes joined by arrows, entries with their unit types, and the
    /// flows on the arrows. Each unit type has one unit, its basic unit.
    /// </summary>
    public class InMemoryDocument
    {
        /// <summary>
        /// A new Guid for each instance, so two documents never share an id.
        /// </summary>
        public DocumentId Id { get; } = new DocumentId(Guid.NewGuid().ToString());

        public List<Process> Processes { get; } = new List<Process>();
        public List<Arrow> Arrows { get; } = new List<Arrow>();
        public List<Entry> Entries { get; } = new List<Entry>();
        public List<UnitType> UnitTypes { get; } = new List<UnitType>();
        public List<Flow> Flows { get; } = new List<Flow>();
        public EntryId SelectedEntry { get; set; }

        public UnitType AddUnitType(string name, string unitName)
        {
            // Each unit type gets exactly one unit, which is also its basic unit. AddFlow and the
            // host's unit lookups depend on that single unit.
            var unitType = new UnitType(new UnitTypeId(Guid.NewGuid()), name, new Unit(new UnitId(Guid.NewGuid()), unitName));
            UnitTypes.Add(unitType);
            return unitType;
        }

        public Entry AddEntry(string name, UnitType unitType, string htmlColor)
        {
            var entry = new Entry(new EntryId(Guid.NewGuid()), name, unitType.Id, new EntryColor(htmlColor, null, null));
            Entries.Add(entry);
            return entry;
        }

        public Process AddProcess(string name)
        {
            // Passes this document so the process can find its arrows in Arrows.
            var process = new Process(this, new ProcessId(Guid.NewGuid()), name);
            Processes.Add(process);
            return process;
        }

        public Arrow Connect(Process source, Process target, string name)
        {
            // Only the two process ids are stored. Nothing checks that they belong to this
            // document. Connecting the same pair twice gives two arrows with different ids.
            var arrow = new Arrow(new ArrowId(Guid.NewGuid()), source.Id, target.Id, name);
            Arrows.Add(arrow);
            return arrow;
        }

        public Flow AddFlow(Arrow arrow, Entry entry, double quantity)
        {
            // The quantity is stored in the basic unit of the entry's unit type. First throws
            // InvalidOperationException when that unit type is not in UnitTypes, as for an entry
            // made by another document. Flows made here are always Manual.
            var flow = new Flow(Source.Manual, entry.Id, arrow.Id, new Quantified(quantity, UnitTypes.First(t => t.Id == entry.UnitTypeId).BasicUnit.Id));
            Flows.Add(flow);
            return flow;
        }

        public class Process : IProcess
        {
            private readonly InMemoryDocument m_Document;

            public Process(InMemoryDocument document, ProcessId id, string name)
            {
                m_Document = document;
                Id = id;
                Name = name;
            }

            public ProcessId Id { get; }
            public string Name { get; }
            /// <summary>
            /// Key and Error start empty rather than null. The host's SetProcessError keeps Error
            /// non-null, and Program reads its Length directly.
            /// </summary>
            public string Key { get; set; } = string.Empty;
            public string Error { get; set; } = string.Empty;
            /// <summary>
            /// Recomputed on every read and copied with ToList, so a caller gets a snapshot that
            /// later Connect calls do not change.
            /// </summary>
            public IEnumerable<ArrowId> IncomingArrows => m_Document.Arrows.Where(a => a.TargetNode == Id).Select(a => a.Id).ToList();
            public IEnumerable<ArrowId> OutgoingArrows => m_Document.Arrows.Where(a => a.SourceNode == Id).Select(a => a.Id).ToList();
            /// <summary>
            /// No stocks exist in this model, so both stock lists are always empty.
            /// </summary>
            public IEnumerable<StockId> IncomingStocks => Enumerable.Empty<StockId>();
            public IEnumerable<StockId> OutgoingStocks => Enumerable.Empty<StockId>();
        }

        public class Arrow : IArrow
        {
            public Arrow(ArrowId id, ProcessId sourceNode, ProcessId targetNode, string name)
            {
                Id = id;
                SourceNode = sourceNode;
                TargetNode = targetNode;
                Name = name;
            }

            public ArrowId Id { get; }
            public ProcessId SourceNode { get; }
            public ProcessId TargetNode { get; }
            public string Name { get; }
        }

        public class Entry : IEntry
        {
            public Entry(EntryId id, string name, UnitTypeId unitTypeId, EntryColor color)
            {
                Id = id;
                Name = name;
                UnitTypeId = unitTypeId;
                Color = color;
            }

            public EntryId Id { get; }
            public string Name { get; }
            public string GroupName => string.Empty;
            public UnitTypeId UnitTypeId { get; }
            public EntryColor Color { get; }
        }

        public class UnitType : IUnitType
        {
            public UnitType(UnitTypeId id, string name, Unit basicUnit)
            {
                Id = id;
                Name = name;
                BasicUnit = basicUnit;
            }

            public UnitTypeId Id { get; }
            public string Name { get; }
            public Unit BasicUnit { get; }
        }

        public class Unit : IUnit
        {
            public Unit(UnitId id, string name)
            {
                Id = id;
                Name = name;
            }

            public UnitId Id { get; }
            public string Name { get; }
        }

        public class Flow : IFlow
        {
            public Flow(Source source, EntryId entryId, ArrowId arrowId, Quantified quantity)
            {
                Source = source;
                EntryId = entryId;
                ArrowId = arrowId;
                Quantity = quantity;
            }

            public Source Source { get; }
            public EntryId EntryId { get; }
            public ArrowId ArrowId { get; }
            public Quantified Quantity { get; }
            /// <summary>
            /// Every unit type here has only its basic unit, so the stored quantity is already in
            /// that unit and both properties give the same value.
            /// </summary>
            public Quantified QuantityInBasicUnit => Quantity;
        }
    }
}
