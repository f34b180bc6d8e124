/*
 * Runs one calculation from input to stored results. It hands the input to results, then picks the
 * default net, falling back to the root. It builds and solves that net's equation system, turns
 * the solver's outcome into per-process statuses, and stores the determined flow quantities with
 * their units. Errors come from four places: building the equations, inconsistent equations,
 * equations that did not converge, and flows left unknown at specified processes. A process counts
 * as calculated only when its status ends with no errors. Each step reports through Logging, and
 * ResetCalculation clears that log and the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.DomainModel.Units;
using Vellalia.eSankey.Calculation.Engine.DomainModel;
using Vellalia.eSankey.Calculation.Engine.Engine;
using Vellalia.eSankey.Calculation.Engine.LogAndErrorService;
using Vellalia.eSankey.Calculation.Engine.Solver;
using SolverErrors = Vellalia.eSankey.Calculation.Solver.API.CalculationErrors;

namespace Vellalia.eSankey.Calculation.Engine
{
    /// <summary>
    /// The calculation engine. StartCalculation solves the default net of the input (see
    /// NetEquations for the equations a net gives), stores a status per process and the flows in
    /// the results, and reports its progress through Logging.
    /// </summary>
    public class CalcMain
    {
        public event EventHandler<LogEventArgs> Logging;

        public void StartCalculation(IInputDataCollection inputData, ResultCollection results)
        {
            if (inputData == null)
            {
                throw new ArgumentNullException(nameof(inputData));
            }
            if (results == null)
            {
                throw new ArgumentNullException(nameof(results));
            }
            Log("Calculation started");
            results.SetInput(inputData.eSankeyContext, inputData.Nets);
            // Without defaults the run stops here, with results already holding the new input but
            // no statuses reset and no flows written.
            if (!results.TryGetDefaults(out var context))
            {
                Log("Nothing to calculate");
                return;
            }
            // A net index that results cannot find falls back to the input's root net.
            var net = results.FindNet(context.NetIndex) ?? inputData.Root;
            var options = inputData.CalculationOptions;

            var equations = new NetEquations(net, inputData.Entries);
            equations.Build();
            var system = equations.System;
            Log($"{net.Transitions.Count} processes, {net.Arrows.Count} arrows, {net.KnownFlows.Count} known flows, {system.Equations.Count} equations");
            // Tolerance and the loop limit come from the input's options. The iteration count is
            // logged only when the net needed loops.
            system.Solve(options.Tolerance, options.MaxNumberOfLoops);
            if (system.Loops > 0)
            {
                Log($"Loops of the net solved in {system.Loops} iteration(s) (limit {options.MaxNumberOfLoops}, tolerance {options.Tolerance})");
            }

            // Every process of the net gets its status reset, so errors from a previous run do not
            // carry over into this one.
            var states = net.Transitions.Values.ToDictionary(t => t.Id, t =>
            {
                var status = results.GetStatus(context, t);
                status.Reset();
                return status;
            });
            foreach (var processErrors in equations.ProcessErrors)
            {
                states[processErrors.Key].Errors.AddRange(processErrors.Value);
            }
            foreach (var equation in system.Inconsistent)
            {
                var status = states[((ICalcElement)equation.Owner).Id];
                // AddOnce checks by error guid. A process owning three inconsistent equations gets
                // each error once, worded after the first equation.
                AddOnce(status, SolverErrors.InconsistentResults.Guid, $"{equation.Description} contradicts the known flows.");
                AddOnce(status, SolverErrors.NotAllSectionsCalculatedSuccessfully.Guid, "Not all sections were calculated successfully.");
                AddOnce(status, SolverErrors.SectionFinishedWithErrors.Guid, $"The section of process '{((ICalcElement)equation.Owner).Name}' finished with errors.");
            }
            foreach (var equation in system.NotConverged)
            {
                var status = states[((ICalcElement)equation.Owner).Id];
                AddOnce(status, SolverErrors.SectionSolverWarning.Guid, $"No convergence within {options.MaxNumberOfLoops} loop(s) at a tolerance of {options.Tolerance}.");
                AddOnce(status, SolverErrors.NotAllSectionsCalculatedSuccessfully.Guid, "Not all sections were calculated successfully.");
                AddOnce(status, SolverErrors.SectionFinishedWithErrors.Guid, $"The section of process '{((ICalcElement)equation.Owner).Name}' finished with errors.");
            }

            // A flow that stays unknown is an error of the specified processes it enters or leaves.
            var specified = new HashSet<ProcessId>(equations.SpecifiedProcesses.Select(t => t.Id));
            // A flow counts as unknown when the solver left its flow key undetermined. It is
            // charged only to the arrow's ends that are specified processes, so an arrow between
            // two unspecified processes is reported nowhere.
            foreach (var flow in equations.Flows.Where(f => !system.IsKnown(NetEquations.FlowKey(f.ArrowId, f.EntryId))))
            {
                var arrow = net.Arrows[flow.ArrowId];
                foreach (var processId in new[] { arrow.SourceNode, arrow.DestinationNode }.Where(specified.Contains))
                {
                    states[processId].AddUnknownVariable($"'{equations.EntryName(flow.EntryId)}' on arrow '{arrow.Name}'");
                }
            }
            // Only processes with no error so far get the unknown-flow errors. A process that is
            // inconsistent and also has unknown flows keeps just its inconsistency errors, though
            // its unknown variables stay recorded.
            foreach (var entry in states.Where(s => s.Value.UnknownVariablesCount > 0 && s.Value.NumberOfErrors == 0))
            {
                var status = entry.Value;
                var name = net.Transitions[entry.Key].Name;
                AddOnce(status, SolverErrors.NotAllSectionsCalculatedSuccessfully.Guid,
                    $"Flows of process '{name}' could not be calculated: {string.Join(", ", status.UnkownVariables)}");
                AddOnce(status, SolverErrors.SectionFinishedWithErrors.Guid, $"The section of process '{name}' finished with errors.");
                AddOnce(status, SolverErrors.SectionSolverWarning.Guid, $"The specification of process '{name}' does not determine all of its flows.");
            }
            foreach (var status in states.Values)
            {
                // Calculated is decided after all error sources are in. Every error message of
                // every process is logged.
                status.Calculated = status.NumberOfErrors == 0;
                foreach (var message in status.ErrorMessages)
                {
                    Log("Error: " + message);
                }
            }

            // A unit is chosen per flow in this order. First comes the manual unit of that arrow
            // and entry, which also marks the flow Known. Then comes the unit of any known flow of
            // the same entry, and last the entry's own unit.
            var manualUnits = new Dictionary<ArrowEntry, UnitId>();
            var entryUnits = new Dictionary<EntryId, UnitId>();
            foreach (var knownFlow in net.KnownFlows)
            {
                manualUnits[ArrowEntry.New(knownFlow.ArrowId, knownFlow.EntryId)] = knownFlow.UnitId;
                // When one entry has known flows in several units, the one listed last in
                // KnownFlows wins.
                entryUnits[knownFlow.EntryId] = knownFlow.UnitId;
            }
            var flows = new Dictionary<ArrowEntry, CalculatedFlow>();
            foreach (var flow in equations.Flows)
            {
                // Flows the solver did not determine are not stored; they were already reported as
                // unknown variables.
                if (!system.Known.TryGetValue(NetEquations.FlowKey(flow.ArrowId, flow.EntryId), out var quantity))
                {
                    continue;
                }
                // isKnown means the flow was given on this very arrow. For example, 5 kg given on
                // arrow A makes the same entry's solved flow on arrow B a Result, stored in kg.
                var isKnown = manualUnits.TryGetValue(flow, out var unitId);
                if (!isKnown && !entryUnits.TryGetValue(flow.EntryId, out unitId))
                {
                    // An entry missing from the collection gives a null unit, and its flow is
                    // dropped below.
                    unitId = inputData.Entries[flow.EntryId]?.UnitId;
                }
                if (unitId == null)
                {
                    Log($"Error: the unit of '{equations.EntryName(flow.EntryId)}' is unknown, its flow is not stored.");
                    continue;
                }
                flows[flow] = new CalculatedFlow(new DomainModel.Entry(flow.EntryId, unitId), quantity, isKnown ? CalculatedItemType.Known : CalculatedItemType.Result);
            }
            // All flows of the run are written to slot 0, 0, 0, replacing whatever that slot held.
            results.Flows[0, 0, 0] = flows;
            // Known flows are stored but not counted; only solved Result flows are.
            Log($"{flows.Values.Count(f => f.Status == CalculatedItemType.Result)} flow(s) calculated, {states.Values.Count(s => !s.Calculated)} process(es) with errors");
        }

        /// <summary>
        /// Clears the log and drops all results.
        /// </summary>
        public void ResetCalculation(ResultCollection results)
        {
            if (results == null)
            {
                throw new ArgumentNullException(nameof(results));
            }
            // The Clear command goes out first, so "Calculation reset" is the first line of the
            // new log.
            Logging?.Invoke(this, new LogEventArgs(string.Empty, LogCommand.Clear));
            results.Reset();
            Log("Calculation reset");
        }

        private static void AddOnce(ICalculationStatus status, Guid guid, string message)
        {
            // An error whose guid the status already has is not added again, so the first message
            // for a guid is the one kept.
            if (!status.ContainsError(guid))
            {
                status.Errors.Add(new CalculationError(guid, ErrorLevel.Error, message));
            }
        }

        private void Log(string message)
        {
            Logging?.Invoke(this, new LogEventArgs(message));
        }
    }
}
