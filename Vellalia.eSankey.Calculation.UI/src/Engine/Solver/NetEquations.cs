/*
 * Builds an EquationSystem from a calculation net in fixed phases that Build runs in order. Known
 * flows are registered first. A plan is then made per specified process, and the entries each
 * arrow carries are widened to a fixed point. Only then are equations added, since balances and
 * side sums enumerate the final entry sets. The state shared by these phases is m_ArrowEntries,
 * which fixes which flow variables exist, along with System and ProcessErrors, which callers read
 * afterwards. Variable keys are strings prefixed F: for flows, I: for items, P: for parameters and
 * X: for throughput, made unique by arrow, entry or process guids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items;
using Vellalia.eSankey.Calculation.Engine.DomainModel;
using Vellalia.eSankey.Calculation.Engine.Engine;
using EngineErrors = Vellalia.eSankey.Calculation.Engine.CalculationErrors;
using SolverErrors = Vellalia.eSankey.Calculation.Solver.API.CalculationErrors;

namespace Vellalia.eSankey.Calculation.Engine.Solver
{
    /// <summary>
    /// Turns a net into an equation system. The unknowns are the flows, one per entry on an arrow,
    /// and the items of the process specifications:
    /// - a user-defined or linear process binds each in/out item to its flows: an item with an
    ///   entry on one arrow is that flow, an item on "All Nodes" is the sum of that entry over the
    ///   side's arrows, and an item with one of the generic "all flows" entries is the sum of all
    ///   entries. Flows named by another item of the process are left out of such sums.
    /// - an expression item equals its expression; a manual item with a value typed in equals that
    ///   value (without one it is only bound to its flows, like a link item). A generic item with an
    ///   expression on one arrow carries every entry of the side it names, each by the expression
    ///   taken for that entry alone (this is how split and merge pass entries on).
    /// - a linear process makes every item its coefficient times the process's throughput.
    /// - each line "left = right" of the functions text is an equation; parameters are known.
    /// - a connection process balances each entry between its inputs and outputs.
    /// Unknown and unspecified processes add no equations. Which entries an arrow carries follows
    /// from the manual flows and the specifications; the generic items and connections pass
    /// entries on until nothing changes.
    /// </summary>
    internal class NetEquations
    {
        /// <summary>
        /// How an item reaches its flows: Arrow is one named arrow, All is every arrow on the
        /// item's side, and Open has no arrow and gets no sum equation.
        /// </summary>
        private enum LinkKind
        {
            Arrow,
            All,
            Open
        }

        /// <summary>
        /// Key is the item's solver variable and Id its upper-cased id as looked up by resolve.
        /// Arrow is set only when Link is Arrow, and Generic marks the three all-flows entries.
        /// </summary>
        private class ItemPlan
        {
            public string Key;
            public string Id;
            public InOutItem Item;
            public bool Input;
            public LinkKind Link;
            public ArrowId Arrow;
            public bool Generic;
        }

        /// <summary>
        /// Once Fatal is set, later passes skip the plan and it adds no equations to the system.
        /// </summary>
        private class ProcessPlan
        {
            public ICalcTransition Transition;
            public bool Connection;
            public bool Linear;
            public bool Fatal;
            public List<ItemPlan> Items = new List<ItemPlan>();
        }

        private readonly ICalcNet m_Net;
        private readonly IEntryCollection m_Entries;
        /// <summary>
        /// Each arrow of the net gets a set in the constructor, so later code indexes directly; the
        /// sets only ever grow.
        /// </summary>
        private readonly Dictionary<ArrowId, HashSet<EntryId>> m_ArrowEntries = new Dictionary<ArrowId, HashSet<EntryId>>();
        private readonly List<ProcessPlan> m_Plans = new List<ProcessPlan>();

        public NetEquations(ICalcNet net, IEntryCollection entries)
        {
            m_Net = net ?? throw new ArgumentNullException(nameof(net));
            m_Entries = new EntryCollectionEx(entries ?? throw new ArgumentNullException(nameof(entries)));
            foreach (var arrowId in m_Net.Arrows.Keys)
            {
                m_ArrowEntries.Add(arrowId, new HashSet<EntryId>());
            }
        }

        public EquationSystem System { get; } = new EquationSystem();

        /// <summary>
        /// Errors found while reading the specifications, per process.
        /// </summary>
        public Dictionary<ProcessId, List<ICalculationError>> ProcessErrors { get; } = new Dictionary<ProcessId, List<ICalculationError>>();

        /// <summary>
        /// The flow variables: every entry each arrow carries.
        /// </summary>
        public IEnumerable<ArrowEntry> Flows => m_ArrowEntries.SelectMany(a => a.Value.Select(e => ArrowEntry.New(a.Key, e)));

        /// <summary>
        /// The processes whose specification adds equations.
        /// </summary>
        public IEnumerable<ICalcTransition> SpecifiedProcesses => m_Plans.Select(p => p.Transition);

        public static string FlowKey(ArrowId arrowId, EntryId entryId)
        {
            // Flow keys end with the entry guid after the last ':', which UnitOfFlow depends on to
            // read the entry back out of a key.
            return "F:" + arrowId.Guid + ":" + entryId.Guid;
        }

        public void Build()
        {
            // Only flows on arrows of this net count. Each one puts its entry on the arrow and
            // fixes the flow's value as known.
            foreach (var flow in m_Net.KnownFlows.Where(f => m_ArrowEntries.ContainsKey(f.ArrowId)))
            {
                m_ArrowEntries[flow.ArrowId].Add(flow.EntryId);
                System.Known[FlowKey(flow.ArrowId, flow.EntryId)] = flow.Value;
            }
            foreach (var transition in m_Net.Transitions.Values)
            {
                var plan = CreatePlan(transition);
                if (plan != null)
                {
                    m_Plans.Add(plan);
                }
            }
            // Must run after all plans exist and before any equation is built, because balances
            // and sums read the finished entry sets.
            DiscoverEntries();
            // Plans found fatal while their items were read are skipped here; plans that fail
            // inside AddSpecification drop their own equations there.
            foreach (var plan in m_Plans.Where(p => !p.Fatal))
            {
                if (plan.Connection)
                {
                    AddBalance(plan);
                }
                else
                {
                    AddSpecification(plan);
                }
            }
        }

        private ProcessPlan CreatePlan(ICalcTransition transition)
        {
            var specification = transition.Specification;
            // Without a specification, or with an unspecified one, there is no plan: the process
            // adds neither equations nor errors.
            if (specification == null || !specification.IsSpecified)
            {
                return null;
            }
            var type = specification.DataSet.ProcessSpecificationType;
            var plan = new ProcessPlan
            {
                Transition = transition,
                Connection = type == ProcessSpecificationType.Connection,
                Linear = type == ProcessSpecificationType.Linear || type == ProcessSpecificationType.Parameterized_Linear
            };
            // Connections get no item plans; their equations come from the balance alone.
            if (plan.Connection)
            {
                return plan;
            }
            // Inputs and outputs are read in one pass, each tagged true when it is an input.
            foreach (var pair in specification.DataSet.Inputs.Select(i => Tuple.Create(i.Value, true))
                         .Concat(specification.DataSet.Outputs.Select(o => Tuple.Create(o.Value, false))))
            {
                var item = pair.Item1;
                var itemPlan = new ItemPlan
                {
                    Id = item.Id.ToUpperInvariant(),
                    Key = "I:" + transition.Id.Guid + ":" + item.Id.ToUpperInvariant(),
                    Item = item,
                    Input = pair.Item2,
                    Generic = item.EntryId != null && IsAllFlowsEntry(item.EntryId)
                };
                // An entry the collection cannot find, or a generic entry other than the three
                // all-flows ones, makes the process fatal. The item is then skipped so that later
                // items still report their own errors.
                var entry = item.EntryId == null ? null : m_Entries[item.EntryId];
                if (entry == null || (entry is IGenericEntry && !itemPlan.Generic))
                {
                    Fail(plan, Error(EngineErrors.InvalidEntryOrNode.Guid, $"Item '{item.Id}' of process '{transition.Name}' has no valid entry.", item.Id));
                    continue;
                }
                // The arrow from the interface map comes first; when it is missing or null, the
                // item's LinkGroupId is taken as the arrow.
                if (!specification.Interface.ItemArrows.TryGetValue(item.Id, out var arrowId) || arrowId == null)
                {
                    arrowId = item.LinkGroupId;
                }
                // No arrow, or one of the hidden link arrows, leaves the item Open.
                if (arrowId == null || arrowId == specification.Interface.HiddenInputLink || arrowId == specification.Interface.HiddenOutputLink)
                {
                    itemPlan.Link = LinkKind.Open;
                }
                else if (arrowId == specification.Interface.AllArrows)
                {
                    itemPlan.Link = LinkKind.All;
                }
                else if ((itemPlan.Input ? transition.IncomingArrows : transition.OutgoingArrows).Contains(arrowId))
                {
                    itemPlan.Link = LinkKind.Arrow;
                    itemPlan.Arrow = arrowId;
                }
                else
                {
                    Fail(plan, Error(EngineErrors.InputOutputItemSpecificationInvalid.Guid,
                        $"Item '{item.Id}' of process '{transition.Name}' is linked to an arrow that does not {(itemPlan.Input ? "enter" : "leave")} the process.", item.Id));
                    continue;
                }
                plan.Items.Add(itemPlan);
            }
            return plan;
        }

        private static bool IsAllFlowsEntry(EntryId entryId)
        {
            return entryId.Guid == GenericEntryCollection.GenericAllFlowsGuid ||
                   entryId.Guid == GenericEntryCollection.GenericAllInputFlowsGuid ||
                   entryId.Guid == GenericEntryCollection.GenericAllOutputFlowsGuid;
        }

        /// <summary>
        /// The arrows whose entries a generic item stands for: all inputs, all outputs or both.
        /// </summary>
        private static IEnumerable<ArrowId> ReferencedArrows(ProcessPlan plan, ItemPlan item)
        {
            // All-output items skip the incoming arrows and all-input items skip the outgoing
            // ones, while the plain all-flows entry takes both sides.
            var guid = item.Item.EntryId.Guid;
            var arrows = Enumerable.Empty<ArrowId>();
            if (guid != GenericEntryCollection.GenericAllOutputFlowsGuid)
            {
                arrows = arrows.Concat(plan.Transition.IncomingArrows);
            }
            if (guid != GenericEntryCollection.GenericAllInputFlowsGuid)
            {
                arrows = arrows.Concat(plan.Transition.OutgoingArrows);
            }
            // The item's own arrow is left out, so a replicating item does not read its own
            // entries back.
            return arrows.Where(a => a != item.Arrow);
        }

        private static bool IsReplicating(ItemPlan item)
        {
            // Replicating items are generic, bound to one arrow and given by an expression; they
            // copy the referenced arrows' entries onto that arrow.
            return item.Generic && item.Link == LinkKind.Arrow && item.Item.CellType == InOutCellType.Expression;
        }

        private void DiscoverEntries()
        {
            bool changed;
            // Repeats until a whole pass adds nothing. This ends because the sets only grow and
            // can only draw on entries already named by known flows or items.
            do
            {
                changed = false;
                foreach (var plan in m_Plans.Where(p => !p.Fatal))
                {
                    var incoming = plan.Transition.IncomingArrows;
                    var outgoing = plan.Transition.OutgoingArrows;
                    if (plan.Connection)
                    {
                        // A connection with one output passes every incoming entry to it, and one
                        // with one input takes every outgoing entry. For example, inputs carrying
                        // A and B with a single output give that output A and B. With several
                        // arrows on both sides nothing is passed.
                        if (outgoing.Count == 1)
                        {
                            changed |= AddEntries(outgoing[0], incoming.SelectMany(a => m_ArrowEntries[a]));
                        }
                        if (incoming.Count == 1)
                        {
                            changed |= AddEntries(incoming[0], outgoing.SelectMany(a => m_ArrowEntries[a]));
                        }
                        continue;
                    }
                    foreach (var item in plan.Items)
                    {
                        var side = item.Input ? incoming : outgoing;
                        // A plain item on one arrow puts its entry there; a plain All item does so
                        // only when its side has exactly one arrow.
                        if (!item.Generic && item.Link == LinkKind.Arrow)
                        {
                            changed |= AddEntries(item.Arrow, new[] { item.Item.EntryId });
                        }
                        else if (!item.Generic && item.Link == LinkKind.All && side.Count == 1)
                        {
                            changed |= AddEntries(side[0], new[] { item.Item.EntryId });
                        }
                        else if (IsReplicating(item))
                        {
                            changed |= AddEntries(item.Arrow, ReferencedArrows(plan, item).SelectMany(a => m_ArrowEntries[a]).ToList());
                        }
                    }
                }
            }
            while (changed);
        }

        private bool AddEntries(ArrowId arrowId, IEnumerable<EntryId> entries)
        {
            var set = m_ArrowEntries[arrowId];
            var count = set.Count;
            // The source is copied before the union, so a source that enumerates this same set is
            // not read while it changes.
            set.UnionWith(entries.ToList());
            // Growth is judged by the count, so adding entries that are already present returns
            // false and lets the discovery loop stop.
            return set.Count != count;
        }

        private void AddBalance(ProcessPlan plan)
        {
            var incoming = plan.Transition.IncomingArrows;
            var outgoing = plan.Transition.OutgoingArrows;
            // One equation per entry found on any arrow of the connection: its inflows sum to its
            // outflows. An entry absent from one side sums to 0 there, so entry A found only on
            // inputs forces those input flows to total 0.
            foreach (var entryId in incoming.Concat(outgoing).SelectMany(a => m_ArrowEntries[a]).Distinct())
            {
                System.Add(SumOf(incoming, entryId), SumOf(outgoing, entryId), plan.Transition,
                    $"Balance of '{EntryName(entryId)}' in '{plan.Transition.Name}'");
            }
        }

        private Expression SumOf(IEnumerable<ArrowId> arrows, EntryId entryId)
        {
            return Expression.Sum(arrows.Where(a => m_ArrowEntries[a].Contains(entryId)).Select(a => Expression.Variable(FlowKey(a, entryId))));
        }

        private void AddSpecification(ProcessPlan plan)
        {
            var transition = plan.Transition;
            var specification = transition.Specification;
            var equations = new List<Tuple<Expression, Expression, string>>();
            var items = plan.Items.ToDictionary(i => i.Id);
            var parameters = new Dictionary<string, string>();
            foreach (var parameter in specification.DataSet.Parameters.Values)
            {
                // Each parameter becomes a known variable, and the interface's value overrides the
                // data set's own. Ids are upper-cased so that formulas may use any case.
                var key = "P:" + transition.Id.Guid + ":" + parameter.Id.ToUpperInvariant();
                parameters[parameter.Id.ToUpperInvariant()] = key;
                System.Known[key] = specification.Interface.ParameterValues.TryGetValue(parameter.Id, out var value) ? value : parameter.Value;
            }
            // Names resolve to item keys first, so an item and a parameter with the same id
            // resolve to the item. An unknown name gives null, which makes Parse throw.
            Func<string, string> resolve = name =>
            {
                var id = name.ToUpperInvariant();
                if (items.TryGetValue(id, out var item))
                {
                    return item.Key;
                }
                return parameters.TryGetValue(id, out var parameterKey) ? parameterKey : null;
            };

            // Flows that an item names directly are not part of the sums over a whole side.
            var bound = new HashSet<string>();
            // A generic item on one arrow binds every entry of that arrow; a plain one binds only
            // its own entry there.
            foreach (var item in plan.Items.Where(i => i.Link == LinkKind.Arrow))
            {
                foreach (var entryId in item.Generic ? m_ArrowEntries[item.Arrow] : (IEnumerable<EntryId>)new[] { item.Item.EntryId })
                {
                    bound.Add(FlowKey(item.Arrow, entryId));
                }
            }
            var aggregates = new Dictionary<string, ItemPlan>();
            // The throughput is a fresh unknown per process and appears only in the linear items'
            // equations.
            var throughput = Expression.Variable("X:" + transition.Id.Guid);

            foreach (var item in plan.Items)
            {
                var side = item.Input ? transition.IncomingArrows : transition.OutgoingArrows;
                // Terms are the flow keys the item sums. An Arrow item takes its arrow's flows:
                // all entries when generic, otherwise its own. An All item takes every side
                // arrow's flows minus those bound by items on one arrow. For example, with outputs
                // O1 and O2 both carrying A and an item naming O1, an All item for A sums only A
                // on O2.
                var arrows = item.Link == LinkKind.Arrow ? new List<ArrowId> { item.Arrow } : side.ToList();
                List<string> terms = null;
                if (item.Link != LinkKind.Open)
                {
                    terms = arrows.SelectMany(a => m_ArrowEntries[a].Where(e => item.Generic || e == item.Item.EntryId).Select(e => FlowKey(a, e)))
                        .Where(k => item.Link == LinkKind.Arrow || !bound.Contains(k)).ToList();
                }
                if (item.Generic)
                {
                    // Only generic items over a whole side become aggregates, which replicating
                    // expressions later split into per-entry parts.
                    if (item.Link == LinkKind.All)
                    {
                        aggregates[item.Key] = item;
                    }
                    // A generic item that finds no flows reports two errors but stays non-fatal,
                    // and then gets no sum equation. Replicating items are exempt from this check.
                    if (terms != null && terms.Count == 0 && !IsReplicating(item))
                    {
                        var input = item.Input;
                        Add(plan, Error(input ? EngineErrors.NoIncomingFlowsFoundForArrow.Guid : EngineErrors.NoOutgoingFlowsFoundForArrow.Guid,
                            $"No {(input ? "incoming" : "outgoing")} flows found for item '{item.Item.Id}' of process '{transition.Name}'.", item.Item.Id));
                        Add(plan, Error(EngineErrors.CannotMatchSpecificationAndFlows.Guid,
                            $"The specification of process '{transition.Name}' does not match its flows.", item.Item.Id));
                        terms = null;
                    }
                    else if (terms != null && terms.Select(UnitOfFlow).Where(u => u != null).Distinct().Count() > 1)
                    {
                        Fail(plan, Error(EngineErrors.EntriesWithDifferentUnitsAssigned.Guid,
                            $"Item '{item.Item.Id}' of process '{transition.Name}' sums up flows of entries with different units.", item.Item.Id));
                    }
                }
                // Each item with at least one term gets item = sum of terms, which is what ties
                // items to flows.
                if (terms != null && terms.Count > 0)
                {
                    equations.Add(Tuple.Create(Expression.Variable(item.Key), Expression.Sum(terms.Select(Expression.Variable)), $"Item '{item.Item.Id}' of '{transition.Name}'"));
                }
            }

            foreach (var item in plan.Items)
            {
                var description = $"Item '{item.Item.Id}' of '{transition.Name}'";
                try
                {
                    // A tearing item only gives its value as the Newton start guess for its key
                    // and adds no equation of its own.
                    if (item.Item.CellType == InOutCellType.Tearing)
                    {
                        System.Guesses[item.Key] = item.Item.Value;
                    }
                    else if (plan.Linear)
                    {
                        // In a linear process each item equals its coefficient times the
                        // throughput X. Coefficients 2 and 3 give item1 = 2X and item2 = 3X, so
                        // item2 is 1.5 times item1 once either is known. Expression cells give a
                        // formula coefficient, and other cells give their value.
                        var coefficient = item.Item.CellType == InOutCellType.Expression
                            ? Expression.Parse(item.Item.CellExpression, resolve)
                            : Expression.Constant(item.Item.Value);
                        equations.Add(Tuple.Create(Expression.Variable(item.Key), Expression.Product(coefficient, throughput), description));
                    }
                    else if (item.Item.CellType == InOutCellType.Expression)
                    {
                        // An expression item equals its formula. The unit check runs first and may
                        // make the process fatal.
                        var expression = Expression.Parse(item.Item.CellExpression, resolve);
                        CheckUnit(plan, item, expression, aggregates);
                        // A replicating item gets one equation per entry on its arrow instead,
                        // with each aggregate replaced by that entry's share. For an output of 0.5
                        // * InAll over inputs carrying A and B, this gives outA = 0.5 * inA and
                        // outB = 0.5 * inB.
                        if (IsReplicating(item))
                        {
                            foreach (var entryId in m_ArrowEntries[item.Arrow])
                            {
                                var perEntry = expression.Substitute(key => aggregates.TryGetValue(key, out var aggregate) ? PartOf(plan, aggregate, entryId, bound) : null);
                                equations.Add(Tuple.Create(Expression.Variable(FlowKey(item.Arrow, entryId)), perEntry, description + $" for '{EntryName(entryId)}'"));
                            }
                        }
                        else
                        {
                            equations.Add(Tuple.Create(Expression.Variable(item.Key), expression, description));
                        }
                    }
                    else if ((item.Item.CellType == InOutCellType.Manual && !string.IsNullOrEmpty(item.Item.CellExpression)) || item.Item.CellType == InOutCellType.LiveLink)
                    {
                        equations.Add(Tuple.Create(Expression.Variable(item.Key), Expression.Constant(item.Item.Value), description));
                    }
                }
                catch (ExpressionException exception)
                {
                    Fail(plan, Error(EngineErrors.InputOutputItemSpecificationInvalid.Guid,
                        $"Item '{item.Item.Id}' of process '{transition.Name}': {exception.Message}", item.Item.Id));
                }
            }

            // Dropping '\r' leaves '\n' as the only line break, so line numbers in messages count
            // from 1 over those lines.
            var lines = (specification.DataSet.Functions ?? string.Empty).Replace("\r", string.Empty).Split('\n');
            for (var i = 0; i < lines.Length; i++)
            {
                var line = lines[i];
                // Everything from the first '#' or apostrophe on is a comment.
                var comment = line.IndexOfAny(new[] { '#', '\'' });
                if (comment >= 0)
                {
                    line = line.Substring(0, comment);
                }
                // A line may hold several statements separated by ';', and blank statements are
                // skipped.
                foreach (var statement in line.Split(';').Select(s => s.Trim()).Where(s => s.Length > 0))
                {
                    var parts = statement.Split('=');
                    try
                    {
                        // Exactly one '=' is required; "a = b = c" and a statement without '=' are
                        // both rejected.
                        if (parts.Length != 2)
                        {
                            throw new ExpressionException($"'{statement}' is no equation of the form 'left = right'");
                        }
                        equations.Add(Tuple.Create(Expression.Parse(parts[0], resolve), Expression.Parse(parts[1], resolve),
                            $"Line {i + 1} of the functions of '{transition.Name}'"));
                    }
                    catch (ExpressionException exception)
                    {
                        Fail(plan, new CalculationError(SolverErrors.NoValidEquationsSpecified.Guid, ErrorLevel.Error,
                            $"Line {i + 1} of the functions of process '{transition.Name}': {exception.Message}", string.Empty, i + 1));
                    }
                }
            }

            // Equations are only collected until here and added if no fatal error came up, so a
            // broken process contributes nothing to the system.
            if (plan.Fatal)
            {
                return;
            }
            foreach (var equation in equations)
            {
                System.Add(equation.Item1, equation.Item2, transition, equation.Item3);
            }
        }

        /// <summary>
        /// The part of a generic sum over a whole side that one entry makes up.
        /// </summary>
        private Expression PartOf(ProcessPlan plan, ItemPlan aggregate, EntryId entryId, HashSet<string> bound)
        {
            // Sums the entry's flows on the aggregate's side minus bound flows; with none left,
            // Sum gives the constant 0.
            var side = aggregate.Input ? plan.Transition.IncomingArrows : plan.Transition.OutgoingArrows;
            return Expression.Sum(side.Where(a => m_ArrowEntries[a].Contains(entryId))
                .Select(a => FlowKey(a, entryId)).Where(k => !bound.Contains(k)).Select(Expression.Variable));
        }

        /// <summary>
        /// An item with an entry of its own may not be given by a generic sum of entries of another
        /// unit.
        /// </summary>
        private void CheckUnit(ProcessPlan plan, ItemPlan item, Expression expression, Dictionary<string, ItemPlan> aggregates)
        {
            // Generic items are not checked, as they have no single unit of their own.
            if (item.Generic)
            {
                return;
            }
            var unit = m_Entries[item.Item.EntryId]?.UnitId;
            var variables = new HashSet<string>();
            expression.CollectVariables(variables);
            foreach (var aggregate in variables.Where(aggregates.ContainsKey).Select(v => aggregates[v]))
            {
                var side = aggregate.Input ? plan.Transition.IncomingArrows : plan.Transition.OutgoingArrows;
                var units = side.SelectMany(a => m_ArrowEntries[a]).Select(e => m_Entries[e]?.UnitId).Where(u => u != null).Distinct().ToList();
                // Only an aggregate whose side has exactly one unit is compared. Mixed units, no
                // units, or an item entry without a unit report nothing here.
                if (unit != null && units.Count == 1 && units[0] != unit)
                {
                    Fail(plan, Error(EngineErrors.UnknownGenericUnitDetected.Guid,
                        $"Item '{item.Item.Id}' of process '{plan.Transition.Name}' is given in another unit than the flows it is calculated from.", item.Item.Id));
                }
            }
        }

        private Calculation.DomainModel.Units.UnitId UnitOfFlow(string flowKey)
        {
            // Reads the entry guid after the last ':', so this works only on keys built by
            // FlowKey.
            var entryGuid = new Guid(flowKey.Substring(flowKey.LastIndexOf(':') + 1));
            return m_Entries[new EntryId(entryGuid)]?.UnitId;
        }

        public string EntryName(EntryId entryId)
        {
            // Falls back to the id's text when the entry is not in the collection.
            return m_Entries[entryId]?.Name ?? entryId.ToString();
        }

        private static ICalculationError Error(Guid guid, string message, string itemId)
        {
            return new CalculationError(guid, ErrorLevel.Error, message, itemId);
        }

        private void Add(ProcessPlan plan, ICalculationError error)
        {
            // Records a non-fatal error under the process id, creating the list on first use.
            if (!ProcessErrors.TryGetValue(plan.Transition.Id, out var errors))
            {
                errors = new List<ICalculationError>();
                ProcessErrors.Add(plan.Transition.Id, errors);
            }
            errors.Add(error);
        }

        /// <summary>
        /// A fatal error: the process adds no equations and is reported as not calculated.
        /// </summary>
        private void Fail(ProcessPlan plan, ICalculationError error)
        {
            Add(plan, error);
            // The not-calculated error is added once per process, however many fatal errors
            // follow.
            if (!plan.Fatal)
            {
                plan.Fatal = true;
                Add(plan, Error(EngineErrors.ProcessNotSuccessfullyCalculated.Guid, $"Process '{plan.Transition.Name}' could not be calculated.", string.Empty));
            }
        }
    }
}
