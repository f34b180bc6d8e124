/*
 * Runs one calculation for a model and publishes its outcome. Calculate announces the start and
 * builds the engine input from the translated nets, time frame, entries and options. It clears old
 * results and calculated flows, then runs the engine while collecting its log messages with
 * timestamps. Afterwards it saves the log and results, exports the calculated flows and evaluates
 * them. It then stores per-process errors and dispatches events for flow creation failures,
 * unhandled errors, unit type mismatches and the final Calculated event. The NetTranslationContext
 * created at the start is shared by input building, flow export and evaluation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.eSankey.Calculation.Application;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.EntryProperties;
using Vellalia.eSankey.Calculation.DomainModel.Options;
using Vellalia.eSankey.Calculation.DomainModel.Properties;
using Vellalia.eSankey.Calculation.DomainModel.Scenarios;
using Vellalia.eSankey.Calculation.DomainModel.TimeFrames;
using Vellalia.eSankey.Calculation.Engine;
using Vellalia.eSankey.Calculation.Engine.DomainModel;
using Vellalia.eSankey.Calculation.Engine.Engine;
using Vellalia.eSankey.Calculation.Engine.LogAndErrorService;
using Vellalia.eSankey.Calculation.Engine.ResultService;
using Vellalia.eSankey.Calculation.Engine.Translation;
using Vellalia.Core;
using Vellalia.Core.Application;
using Entry = Vellalia.eSankey.Calculation.Engine.DomainModel.Entry;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
    using Options = DomainModel.Options.Options;
    using TimeFrame = DomainModel.TimeFrames.TimeFrame;

    [Core.IoC]
    internal class PerformCalculation : IPerformCalculation
    {
        private readonly IEntryRepository m_EntryRepository;
        private readonly ITimeFrameRepository m_TimeFrameRepository;
        private readonly INetTranslator m_NetTranslator;
        private readonly IOptionsRepository m_OptionsRepository;
        private readonly IFlowRepository m_FlowRepository;
        private readonly ILogAndErrrorService m_LogAndErrorService;
        private readonly IResultService m_ResultService;
        private readonly IApplicationEventDispatcher m_ApplicationEventDispatcher;
        private readonly ICalculationResultEvaluator m_CalculationResultEvaluator;
        private readonly IExportCalculatedFlows m_ExportCalculatedFlows;
        private readonly IProcessRepository m_ProcessRepository;
        public PerformCalculation(
             IEntryRepository entryRepository,
             ITimeFrameRepository timeFrameRepository,
             INetTranslator netTranslator,
             IOptionsRepository optionsRepository,
             IFlowRepository flowRepository,
             ILogAndErrrorService logAndErrrorService,
             IResultService resultService,
             IApplicationEventDispatcher applicationEventDispatcher,
             ICalculationResultEvaluator calculationResultEvaluator,
             IExportCalculatedFlows exportCalculatedFlows, 
            IProcessRepository processRepository
            )
        {
            if (entryRepository == null)
                throw new ArgumentNullException(nameof(entryRepository));
            if (timeFrameRepository == null)
                throw new ArgumentNullException(nameof(timeFrameRepository));
            if (netTranslator == null)
                throw new ArgumentNullException(nameof(netTranslator));
            if (optionsRepository == null)
                throw new ArgumentNullException(nameof(optionsRepository));
            if (flowRepository == null)
                throw new ArgumentNullException(nameof(flowRepository));
            if (logAndErrrorService == null)
                throw new ArgumentException(nameof(logAndErrrorService));
            if (resultService == null)
                throw new ArgumentException(nameof(resultService));
            if (applicationEventDispatcher == null)
                throw new ArgumentNullException(nameof(applicationEventDispatcher));

            m_EntryRepository = entryRepository;
            m_TimeFrameRepository = timeFrameRepository;
            m_NetTranslator = netTranslator;
            m_OptionsRepository = optionsRepository;
            m_FlowRepository = flowRepository;
            m_LogAndErrorService = logAndErrrorService;
            m_ResultService = resultService;
            m_ApplicationEventDispatcher = applicationEventDispatcher;
            m_CalculationResultEvaluator = calculationResultEvaluator;
            m_ExportCalculatedFlows = exportCalculatedFlows;
            m_ProcessRepository = processRepository;
        }

        /// <summary>
        /// Returns true whenever it completes, so failures show only through the dispatched events
        /// and the stored log. Order matters: the context is translated inside CreateInputData
        /// before its nets are used, results are reset and old calculated flows deleted before the
        /// engine writes new ones, and export runs after the results are updated.
        /// </summary>
        public bool Calculate(ModelId modelId)
        {
            m_ApplicationEventDispatcher.Dispatch(new CalculationStarted());
            // MinValue marks that no timestamp has been taken yet. The logging handler and the
            // duration step share this variable through the closure and the ref parameters.
            DateTime currentTime = DateTime.MinValue;
            CalcMain cm = new CalcMain();
            var context = new NetTranslationContext(modelId);
            var calcData = CreateInputData(context);
            ResultCollection results = m_ResultService.GetResults(modelId);
            // The model's stored results object is cleared and reused as the engine's output.
            results.Reset();

            List<string> logs = new List<string>();
            // The model's earlier log lines are copied first, so new messages are appended after
            // them.
            foreach (var msg in m_LogAndErrorService.GetLog(modelId))
            {
                logs.Add(msg);
            }
            // A DeleteMessages command empties the whole list, including the lines copied from the
            // stored log, and adds nothing.
            cm.Logging += delegate (object sender, LogEventArgs args)
            {
                if (args.Command == LogCommand.DeleteMessages)
                {
                    logs.Clear();
                    return;
                }

                string logMessage = args.Message;
                // The timestamp advances only on the first message and on empty messages, and
                // other messages reuse the last one. Example: messages "a", "" and "b" get stamps
                // T1, T2 and T2, where T2 is taken at the blank message.
                if (currentTime == DateTime.MinValue || logMessage.Length < 1)
                {
                    currentTime = DateTime.Now;
                }
                var timeStamp = GetTimeStamp(logMessage, ref currentTime);
                logs.Add(timeStamp + logMessage);
            };
            // Previously calculated flows are removed before the run, so the export below adds
            // only the new set.
            m_FlowRepository.DeleteCalculatedFlows(modelId);
            DateTime start = DateTime.Now;
            // The logging handler is attached above, before this call, so that it can capture the
            // engine's messages.
            cm.StartCalculation(calcData, results);

            string finalMessage;
            // GetDuration appends a blank stamped line to logs itself and returns the stamp for
            // the duration message added next.
            var timeStampFinal = GetDuration(start, logs, ref currentTime, out finalMessage);
            logs.Add(timeStampFinal + finalMessage);
            m_LogAndErrorService.AddLog(modelId, logs.ToArray());

            m_ResultService.UpdateResults(modelId, results);
            // Export reads the same results object the engine filled, and ExportCalculatedFlows
            // turns any export failures into events.
            var exportResult = ExportCalculatedFlows(modelId, results, context);

            // The advanced calculation setting is read from application settings on every run and
            // passed to the evaluator.
            var advancedCalculation = global::Vellalia.eSankey.Calculation.Properties.Settings.Default.AdvancedCalculation;
            var evaluated = m_CalculationResultEvaluator.Evaluate(modelId, exportResult, advancedCalculation, context);
            SetErrorsOnProcesses(evaluated, modelId);
            DispatchUnitTypeMismatchEventIfNecessary(evaluated);
            // The count of calculated flows is the number handed to export, and it is reported
            // even when the export failed.
            m_ApplicationEventDispatcher.Dispatch(new Application.Calculated(evaluated.ProcessesWithErrors, exportResult.CalculatedFlowCount));
            return true;
        }

        /// <summary>
        /// Nothing is written when evaluation failed. Otherwise each process message is stored, and
        /// the unhandled-errors event goes out only when no process received an error although the
        /// calculation reported errors.
        /// </summary>
        private void SetErrorsOnProcesses(IEvaluatedCalculationResult evaluated, ModelId modelId)
        {
            if (evaluated.EvaluationSucceeded)
            {
                foreach (var messagePerProcess in evaluated.MessagesPerProcess)
                {
                    m_ProcessRepository.SetProcessError(modelId, messagePerProcess.Key, messagePerProcess.Value);
                }
                if(evaluated.ProcessesWithErrors == 0 && evaluated.HasCalculationErrors) {
                    m_ApplicationEventDispatcher.Dispatch(new CalculatedWithUnhandledErrors(evaluated.AllErrors));
                }
            }
        }

        private void DispatchUnitTypeMismatchEventIfNecessary(IEvaluatedCalculationResult evaluated)
        {
            if(evaluated.UnitTypeMismatchOccured) {
                m_ApplicationEventDispatcher.Dispatch(new UnitTypeMismatchDetected());
            }
        }

        /// <summary>
        /// Each failure type from a failed export becomes one CalculatedFlowCreationFailed event
        /// with its message, and a successful export dispatches nothing here.
        /// </summary>
        private ExportFlowsResult ExportCalculatedFlows(
            ModelId modelId, ResultCollection results, NetTranslationContext context)
        {
            var exportResult = m_ExportCalculatedFlows.Export(results, context, modelId);
            if (!exportResult.Success)
                foreach (var message in exportResult.MessagesByFailureType)
                    m_ApplicationEventDispatcher.Dispatch(
                        new CalculatedFlowCreationFailed(message.Key, message.Value));
            return exportResult;
        }

        /// <summary>
        /// The blank line's empty message forces GetTimeStamp to take a fresh time, and the
        /// duration message then reuses that time. Example: a run of 2.5 seconds gives the final
        /// message "Duration: 00:00:02.5000000".
        /// </summary>
        internal static string GetDuration(DateTime startTime, List<string> logs, ref DateTime currentTime, out string finalMsg)
        {
            DateTime end = DateTime.Now;

            TimeSpan ts = end.Subtract(startTime);
            var timeStampBlank = GetTimeStamp(string.Empty, ref currentTime);
            logs.Add(timeStampBlank);
            finalMsg = "Duration: " + ts.ToString();
            return GetTimeStamp(finalMsg, ref currentTime);
        }

        /// <summary>
        /// Returns the time in the current culture's default DateTime format, followed by a space.
        /// currentTime is refreshed only when it is unset or msg is empty, and otherwise the
        /// caller's stored time is reused unchanged.
        /// </summary>
        internal static string GetTimeStamp(string msg, ref DateTime currentTime)
        {
            if (currentTime == DateTime.MinValue || msg.Length < 1)
            {
                currentTime = DateTime.Now;
            }

            return currentTime.ToString() + " ";
        }

        private IInputDataCollection CreateInputData(NetTranslationContext context)
        {
            // The engine takes an array of contexts. This array holds a single slot, filled after
            // Translate has run on the context, whose Context and NetsById are then read.
            var esankeyContext = new[] { (ICalculationContext)null };
            m_NetTranslator.Translate(context);
            esankeyContext[0] = context.Context;
            // A model without a stored time frame or options falls back to the defaults, so the
            // calculation still runs.
            if (!m_TimeFrameRepository.TryGetTimeFrame(context.ModelId, out TimeFrame timeFrame))
                timeFrame = TimeFrame.CreateDefault();
            var entryCollection = new EntryCollection(context.ModelId, m_EntryRepository);
            if (!m_OptionsRepository.TryGetOptions(context.ModelId, out Options options))
                options = Options.CreateDefault();
            return new CalculationInputData(esankeyContext, context.NetsById, timeFrame, entryCollection,
                new CalculationOptions(options));
        }

        /// <summary>
        /// Input bundle handed to the engine. Each instance gets one report scenario with a fresh
        /// random id, an empty property collection and an empty entry property collection.
        /// </summary>
        private class CalculationInputData : IInputDataCollection
        {
            public CalculationInputData(
                ICalculationContext[] esankeyContext,
                Dictionary<CalcNetId, ICalcNet> nets,
                TimeFrame timeFrame,
                IEntryCollection entries,
                ICalculationOptions options)
            {
                this.eSankeyContext = esankeyContext;
                Nets = nets;
                Scenarios = new ScenarioCollection();
                Scenarios.Add(new Scenario(new ScenarioId(Guid.NewGuid()), "scenario", ScenarioType.Report, ScenarioActivationType.None));
                Properties = new PropertyCollection(0);
                this.Entries = entries;
                EntryProperties = new EntryPropertyCollection();
                CalculationOptions = options;
                TimeFrame = timeFrame;
            }

            public ICalculationContext[] eSankeyContext { get; }
            public Dictionary<CalcNetId, ICalcNet> Nets { get; }
            /// <summary>
            /// Root is the first net in the dictionary's enumeration, and reading it throws when
            /// Nets is empty.
            /// </summary>
            public ICalcNet Root { get { return Nets.Values.First(); } }
            public ICalculationOptions CalculationOptions { get; }
            public TimeFrame TimeFrame { get; }
            public ScenarioCollection Scenarios { get; }
            public PropertyCollection Properties { get; }
            public IEntryCollection Entries { get; }
            public EntryPropertyCollection EntryProperties { get; }
        }
    }
}
