/*
 * Turns the stored results of a model's calculation into a per-process summary of error messages.
 * Evaluate fetches the result collection from the result service and stops early unless it has a
 * default calculation context. It then flags unit-type mismatches and walks every transition and
 * place of the default net, building one error string per element. In normal mode that string
 * comes from a filtered calculation status; in advanced mode it joins every raw error message.
 * Messages of virtual nodes go to their original source and destination processes, and everything
 * accumulates in a private EvaluatedCalculationResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.Engine.DomainModel;
using Vellalia.eSankey.Calculation.Engine.Engine;
using Vellalia.eSankey.Calculation.Engine.ResultService;
using Vellalia.eSankey.Calculation.Engine.Translation;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using System.Collections.ObjectModel;
using Vellalia.eSankey.Calculation.Engine.CalculationErrors;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
    [IoC]
    internal class CalculationResultEvaluator : ICalculationResultEvaluator
    {
        private readonly IResultService m_ResultService;
        private readonly IFilteredCalculationStatusFactory m_FilteredCalculationStatusFactory;

        public CalculationResultEvaluator(IResultService resultService,
                                                IFilteredCalculationStatusFactory filteredCalculationStatusFactory)
        {
            m_ResultService = resultService;
            m_FilteredCalculationStatusFactory = filteredCalculationStatusFactory;
        }

        public IEvaluatedCalculationResult Evaluate(ModelId modelId, ExportFlowsResult exportFlowsResult, bool advancedCalculation, NetTranslationContext context)
        {
            var resultCollection = m_ResultService.GetResults(modelId);
            var evaluated = new EvaluatedCalculationResult();

            ICalculationContext defaultContext;
            // Without a default context the result keeps its initial values: EvaluationSucceeded
            // false, no messages, zero error count and AllErrors null.
            if (!resultCollection.TryGetDefaults(out defaultContext))
                return evaluated;

            // Set before the checks run, so it means only that defaults were found, not that the
            // calculation was free of errors.
            evaluated.EvaluationSucceeded = true;

            CheckUnitTypeMismatch(resultCollection, defaultContext, evaluated);
            CheckFilteredProcessErrors(resultCollection, defaultContext, evaluated, exportFlowsResult, advancedCalculation, context);

            return evaluated;
        }

        private void CheckFilteredProcessErrors(ResultCollection results, ICalculationContext defaults, EvaluatedCalculationResult evaluated, ExportFlowsResult exportFlowsResult, bool advancedCalculation, NetTranslationContext context)
        {
            // Only the net at the default context's net index is evaluated.
            var calcNet = results.FindNet(defaults.NetIndex);

            foreach (var calcNode in calcNet.Transitions.Values)
            {
                // A transition whose specification data set is an allocation specification counts
                // as a stock. A missing specification or data set makes the comparison false, so
                // such a transition counts as an ordinary node.
                var isNodeForStock = calcNode.Specification?.DataSet?.ProcessSpecificationType ==
                                     ProcessSpecificationType.AllocationSpecification;
                var nodeType = isNodeForStock ? NodeType.Stock : NodeType.Node;

                EvaluateCalcElement(results, defaults, evaluated, exportFlowsResult, advancedCalculation, context, calcNode, nodeType, calcNode.Id);
            }

            foreach (var calcPlace in calcNet.Places.Values)
            {
                EvaluateCalcElement(results, defaults, evaluated, exportFlowsResult, advancedCalculation, context, calcPlace, NodeType.Place, calcPlace.Id);
            }

            // The overall error flag and error text come from the result collection itself,
            // independent of the per-element filtering above.
            evaluated.HasCalculationErrors = results.HasErrors(defaults);
            evaluated.AllErrors = results.GetAllErrors(defaults);
        }

        /// <summary>
        /// Builds the error text for one element and counts the element once in ProcessesWithErrors
        /// if that text is not blank. It then records the text against the element's process id, or
        /// against the original processes for a virtual node.
        /// </summary>
        private void EvaluateCalcElement(ResultCollection results, ICalculationContext defaults, EvaluatedCalculationResult evaluated, ExportFlowsResult exportFlowsResult, bool advancedCalculation, NetTranslationContext context, ICalcElement calcElement, NodeType nodeType, ProcessId processId)
        {
            var calculationStatus = results.GetStatus(defaults, calcElement);
            string errorString;
            if (!advancedCalculation)
            {
                // The last argument is true when exporting flows failed, so the filtered status
                // knows about that failure.
                errorString = m_FilteredCalculationStatusFactory.Create(calculationStatus, nodeType, !exportFlowsResult.Success).GetFilteredErrorMessage();
            }
            else
            {
                // Advanced mode skips filtering and joins every error message with newlines; an
                // element with no errors yields an empty string.
                errorString = string.Join(Environment.NewLine, calculationStatus.Errors.Select(x => x.Message));
            }

            // Whitespace-only text is reduced to empty, so the element still gets an entry in the
            // message map but is not counted as having errors.
            if (string.IsNullOrWhiteSpace(errorString))
            {
                errorString = string.Empty;
            }
            else
            {
                evaluated.ProcessesWithErrors++;
            }

            ProcessId sourceProcessId;
            ProcessId destinationProcessId;
            // A virtual node's text goes to both original processes. For example, a virtual node
            // between processes A and B with error E appends E to A and to B, yet
            // ProcessesWithErrors rises only once.
            if (context.TryGetOriginalSourceAndDestinationProcessForVirtualNode(processId, out sourceProcessId, out destinationProcessId))
            {
                evaluated.AddMessage(sourceProcessId, errorString);
                evaluated.AddMessage(destinationProcessId, errorString);
            }
            else
            {
                evaluated.AddMessage(processId, errorString);
            }
        }

        /// <summary>
        /// Sets UnitTypeMismatchOccured if any status of the default context contains an unknown
        /// generic unit error or an unknown flow unit error. Statuses with a null error list are
        /// skipped, and the loop stops at the first hit.
        /// </summary>
        private static void CheckUnitTypeMismatch(ResultCollection results, ICalculationContext defaults, EvaluatedCalculationResult evaluated)
        {
            foreach (var status in results.GetStates(defaults))
            {
                if (status.Errors != null)
                {
                    if (status.Errors.Any(y => (y.GUID.Equals(Vellalia.eSankey.Calculation.Engine.CalculationErrors.UnknownGenericUnitDetected.Guid) || y.GUID.Equals(Vellalia.eSankey.Calculation.Engine.CalculationErrors.UnknownFlowUnitDetected.Guid))))
                    {
                        evaluated.UnitTypeMismatchOccured = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Mutable result filled in by the evaluator. MessagesPerProcess is a read-only view over
        /// the private dictionary, so later AddMessage calls show through it.
        /// </summary>
        private class EvaluatedCalculationResult : IEvaluatedCalculationResult
        {
            private readonly IDictionary<ProcessId, string> m_MessagesPerProcess = new Dictionary<ProcessId, string>();

            public EvaluatedCalculationResult()
            {
                MessagesPerProcess = new ReadOnlyDictionary<ProcessId, string>(m_MessagesPerProcess);
            }

            public bool EvaluationSucceeded { get; set; }
            public bool HasCalculationErrors { get; set; }
            public int ProcessesWithErrors { get; set; }
            public IReadOnlyDictionary<ProcessId, string> MessagesPerProcess { get; }
            public bool UnitTypeMismatchOccured { get; set; }
            public string AllErrors { get; set; }

            /// <summary>
            /// The first message for a process is stored as given, even if empty. A later blank
            /// message is ignored; a later non-blank one replaces a blank existing entry or is
            /// appended on a new line. For example, adding "", then "X", then "Y" yields "X" and
            /// "Y" on two lines.
            /// </summary>
            public void AddMessage(ProcessId processId, string message)
            {
                string existingMessage;
                if (m_MessagesPerProcess.TryGetValue(processId, out existingMessage))
                {
                    if (string.IsNullOrWhiteSpace(message))
                        return;
                    if (string.IsNullOrWhiteSpace(existingMessage))
                    {
                        m_MessagesPerProcess[processId] = message;
                    }
                    else
                    {
                        m_MessagesPerProcess[processId] = string.Join(Environment.NewLine, existingMessage, message);
                    }
                }
                else
                {
                    m_MessagesPerProcess.Add(processId, message);
                }
            }
        }
    }
}
