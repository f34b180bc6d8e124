using System;
using Vellalia.Core;
using Vellalia.Core.Application;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Nets;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.TimeFrames;
using Vellalia.eSankey.Calculation.Engine;
using Vellalia.eSankey.Calculation.UI.Calculation;
using Vellalia.eSankey.Calculation.UI.Dialogs;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations;
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.Engine.Engine;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    using TimeFrame = DomainModel.TimeFrames.TimeFrame;

    /// <summary>
    /// Resolves dialogs and view models from its factories, so each call works on freshly built
    /// instances for the given model and process.
    /// </summary>
    [IoC]
    class ShowProcessSpecification : IShowProcessSpecification
    {
        private readonly Func<ModelId, ProcessId, EditProcessSpecificationViewModel> m_ViewModelFactory;
        private readonly IDialogService m_DialogService;
#if WPF
        private readonly Func<ProcessInfo, ProcessOperationsDialog> m_ProcessOperationsDialogFactory;
#endif
        private readonly IFlowRepository m_FlowRepository;
        private readonly ITimeFrameRepository m_TimeFrameRepository;
        private readonly IProcessOperationsViewService m_ProcessOperationsViewService;
        private readonly IPerformCalculation m_PerformCalculation;
        private readonly IApplicationEventDispatcher m_ApplicationEventDispatcher;

        public ShowProcessSpecification(Func<ModelId, ProcessId, EditProcessSpecificationViewModel> viewModelFactory,
            IDialogService dialogService,
#if WPF
            Func<ProcessInfo, ProcessOperationsDialog> processOperationsDialogFactory,
#endif
            IFlowRepository flowRepository,
            ITimeFrameRepository timeFrameRepository, IProcessOperationsViewService processOperationsViewService, IPerformCalculation performCalculation, 
            IApplicationEventDispatcher applicationEventDispatcher)
        {
            if (viewModelFactory == null)
            {
                throw new ArgumentNullException("viewModelFactory");
            }
            if (dialogService == null)
            {
                throw new ArgumentNullException("dialogService");
            }
#if WPF
            if (processOperationsDialogFactory == null)
            {
                throw new ArgumentNullException("processOperationsDialogFactory");
            }
#endif
            if (flowRepository == null)
            {
                throw new ArgumentNullException("flowRepository");
            }
            if (timeFrameRepository == null)
            {
                throw new ArgumentNullException("timeFrameRepository");
            }
            if (processOperationsViewService == null)
            {
                throw new ArgumentNullException("processOperationsViewService");
            }
            if(performCalculation == null)
            {
                throw new ArgumentNullException("performCalculation");
            }
            if(applicationEventDispatcher == null)
            {
                throw new ArgumentNullException("applicationEventDispatcher");
            }

            m_ViewModelFactory = viewModelFactory;
            m_DialogService = dialogService;
#if WPF
            m_ProcessOperationsDialogFactory = processOperationsDialogFactory;
#endif
            m_FlowRepository = flowRepository;
            m_TimeFrameRepository = timeFrameRepository;
            m_ProcessOperationsViewService = processOperationsViewService;
            m_PerformCalculation = performCalculation;
            m_ApplicationEventDispatcher = applicationEventDispatcher;
        }

        /// <summary>
        /// Shows the advanced specification for the process with identifier <paramref name="processId"/>
        /// in model with the identifier <paramref name="modelId"/>.
        /// </summary>
        /// <param name="modelId">Identifier of the model to which the process belongs.</param>
        /// <param name="processId">Identifier of the process to display.</param>
        /// <returns><c>True</c> when the specification has been updated.</returns>
        public bool ShowProcessFor(ModelId modelId, ProcessId processId)
        {
            if (modelId == null)
            {
                throw new ArgumentNullException("modelId");
            }
            if (processId == null)
            {
                throw new ArgumentNullException("processId");
            }

            return EditSpecification(modelId, processId);
        }

        public bool ShowProcessOperationsDialog(ModelId modelId, ProcessId processId)
        {
            if (modelId == null)
            {
                throw new ArgumentNullException("modelId");
            }
            if (processId == null)
            {
                throw new ArgumentNullException("processId");
            }

            var processInfo = new ProcessInfo(modelId, processId);
            // Models with several arrows between the same pair of processes are refused here; an
            // event is dispatched instead and nothing is shown.
            if (m_ProcessOperationsViewService.HasMultipleArrowsConnectingToTheSameProcess(processInfo))
            {
                m_ApplicationEventDispatcher.Dispatch(new MultipleArrowsConnectingToTheSameProcess());
                return false;
            }

#if WPF
            var processOperationsDialogShown = m_DialogService.ShowDialog<ProcessOperationsDialog>(() =>
                m_ProcessOperationsDialogFactory.Invoke(new ProcessInfo(modelId, processId)));

            // A null dialog result counts as not updated.
            return processOperationsDialogShown.GetValueOrDefault();
#else
            // The process operations dialog is WPF and not in this build: nothing is shown.
            return false;
#endif
        }

        /// <summary>
        /// Reopens whichever editor matches the stored specification, so a process with an advanced
        /// specification never falls back to the simple operations dialog.
        /// </summary>
        public bool ShowDialogDependingOnCurrentSpecification(ModelId modelId, ProcessId processId)
        {
            var processInfo = new ProcessInfo(modelId, processId);
            if (m_ProcessOperationsViewService.HasAdvancedSpecification(processInfo))
            {
                return ShowProcessFor(modelId, processId);
            }

            return ShowProcessOperationsDialog(modelId, processId);
        }

        private bool EditSpecification(ModelId modelId, ProcessId processId)
        {
            // factory from view not best way, but not known how to prevent it better.
            var viewModel = m_ViewModelFactory.Invoke(modelId, processId);
            return ShowDialog(modelId, viewModel);
        }

        private bool ShowDialog(ModelId modelId, EditProcessSpecificationViewModel viewModel)
        {
            // Known flows only pre-fill the editor, so any failure reading them leaves the map
            // empty and the dialog still opens.
            Dictionary<ArrowEntry, double> knownFlows;
            try
            {
                knownFlows = GetKnownFlows(modelId, viewModel);
            }
            catch (Exception)
            {
                knownFlows = new Dictionary<ArrowEntry, double>();
            }

            var factory = new SpecificationFactory(viewModel.Entries, viewModel.Properties);
            var dialogResult = factory.EditDialogDefaultProcessSpecification(
                    m_DialogService, viewModel.Node, ExtensionType.Standard, viewModel.Specification, 
                    viewModel.IncomingArrows, viewModel.OutgoingArrows,
                    viewModel.GetErrors(viewModel.Node.Id), viewModel.ExcelValues, 
                    new List<StorageModel>(), knownFlows);

            // Only a result of 1 saves; the model is recalculated after saving so the diagram
            // reflects the new specification.
            if (dialogResult == 1)
            {
                viewModel.SaveProcessSpecification();
                m_PerformCalculation.Calculate(modelId);
                return true;
            }
            return false;
        }

        private Dictionary<ArrowEntry, double> GetKnownFlows(ModelId modelId, EditProcessSpecificationViewModel viewModel)
        {
            Period period;
            // If reading the time frame fails after this point, the period is null and flows are
            // passed on unscaled.
            var initialDate = DateTime.Now;
            try
            {
                TimeFrame timeFrame;
                if (!m_TimeFrameRepository.TryGetTimeFrame(modelId, out timeFrame))
                {
                    timeFrame = TimeFrame.CreateDefault();
                }
                initialDate = timeFrame.InitialDate;
                var resultDate = timeFrame.InitialDate;
                // A period built at the start of the time frame with both offsets zero; it is used
                // only to convert flow quantities into per-year values.
                period = MaterialFlowNetworkFactory.CreatePeriod(timeFrame, initialDate, 0, 0, out resultDate);
            }
            catch (Exception)
            {
                // With no period, values stay in their stored units rather than per year.
                period = null;
            }

            var incomingArrows = viewModel.IncomingArrows;
            var outgoingArrows = viewModel.OutgoingArrows;

            var knowFlows = new Dictionary<ArrowEntry, double>();

            // inflow
            GetArrowFlows(modelId, knowFlows, incomingArrows, period);

            // outflow
            GetArrowFlows(modelId, knowFlows, outgoingArrows, period);

            return knowFlows;
        }

        private void GetArrowFlows(ModelId modelId, Dictionary<ArrowEntry, double> knowFlows, IEnumerable<ArrowModel> arrows, Period period)
        {
            foreach (var arrow in arrows)
            {
                // provided flows are these who are know
                // if not known, these will be calculated
                var manualFlows = m_FlowRepository.GetManualFlows(modelId, arrow.Id);
                // Manual flows go in first so that, for the same arrow and entry, a manual value
                // wins over a computed one.
                UpdateKnowFlows(knowFlows, period, manualFlows);

                var computedFlows = m_FlowRepository.GetComputedFlows(modelId, arrow.Id);
                UpdateKnowFlows(knowFlows, period, computedFlows);
            }
        }

        private static void UpdateKnowFlows(Dictionary<ArrowEntry, double> knowFlows, Period period, IEnumerable<Vellalia.eSankey.Calculation.DomainModel.Arrows.Flow> flows)
        {
            foreach (var flow in flows)
            {
                var arrowEntry = ArrowEntry.New(flow.ArrowId, flow.EntryId);
                var calculatedFlow = flow.Value;
                if (period != null)
                {
                    calculatedFlow = Period.QuantityToQuantityPerYear(period, calculatedFlow);
                }
                // The first value seen for an arrow entry is kept and later duplicates are
                // ignored, which is what gives manual flows precedence.
                if (!knowFlows.ContainsKey(arrowEntry))
                {
                    knowFlows[arrowEntry] = calculatedFlow;
                }
            }
        }
    }
}
