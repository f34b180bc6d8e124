using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.UI.Calculation;
using Vellalia.eSankey.Calculation.UI.Properties;
using Vellalia.eSankey.Plugin.Contract;
using JetBrains.Annotations;
using ArrowId = Vellalia.eSankey.Calculation.DomainModel.Arrows.ArrowId;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations
{
    [IoC]
    internal class ProcessOperationsViewService : IProcessOperationsViewService
    {
        private readonly IPerformCalculation m_PerformCalculation;
        private readonly IEntryRepository m_EntryRepository;
        private readonly IDialogService m_DialogService;
        private readonly IProcessSpecificationModelRepository m_ProcessSpecificationModelRepository;
        private readonly Dictionary<ProcessOperationId, IProcessOperationExtension> m_ProcessOperations;
        private readonly IPluginHost m_PluginHost;
        private readonly IProcessOperationsService m_ProcessOperationsService;
        private readonly IFlowRepository m_FlowRepository;

        public ProcessOperationsViewService(IPerformCalculation performCalculation, IEntryRepository entryRepository, [NotNull] IDialogService dialogService,
            [NotNull] IEnumerable<IProcessOperationExtension> processOperationExtensions, [NotNull] IProcessSpecificationModelRepository processSpecificationModelRepository, [NotNull]
            IPluginHost pluginHost, [NotNull] IProcessOperationsService processOperationsService, [NotNull] IFlowRepository flowRepository)
        {
            if (performCalculation == null)
            {
                throw new ArgumentNullException(nameof(performCalculation));
            }
            if (entryRepository == null)
            {
                throw new ArgumentNullException(nameof(entryRepository));
            }
            if (dialogService == null)
            {
                throw new ArgumentNullException(nameof(dialogService));
            }
            if (processSpecificationModelRepository == null)
            {
                throw new ArgumentNullException(nameof(processSpecificationModelRepository));
            }
            if (pluginHost == null)
            {
                throw new ArgumentNullException(nameof(pluginHost));
            }
            if (processOperationsService == null)
            {
                throw new ArgumentNullException(nameof(processOperationsService));
            }

            m_PerformCalculation = performCalculation;
            m_EntryRepository = entryRepository;
            m_DialogService = dialogService;
            m_ProcessSpecificationModelRepository = processSpecificationModelRepository;
            m_PluginHost = pluginHost;
            m_ProcessOperationsService = processOperationsService;
            // flowRepository is not null-checked like the others; a null here only fails later
            // when HasManualFlows runs.
            m_FlowRepository = flowRepository;
            // Keyed by extension Id, so two extensions with the same Id make ToDictionary throw
            // and the service cannot be built.
            m_ProcessOperations = processOperationExtensions.ToDictionary(k => k.Id);
        }

#if WPF
        public IEnumerable<ProcessOperationTypeModel> GetProcessOperations(ProcessInfo configuration)
        {
            var operationTypeModels = new List<ProcessOperationTypeModel>();
            foreach (var processOperation in m_ProcessOperations)
            {
                operationTypeModels.Add(processOperation.Value.TypeModelBuilder.Create(configuration));
            }
            // Dictionary order is not defined, so the list is sorted by OrderIndex to give a
            // stable display order; the sum operation uses index 2.
            operationTypeModels.Sort((x, y) => Comparer<int>.Default.Compare(x.OrderIndex, y.OrderIndex));
            return operationTypeModels;
        }
#endif

        public bool HasAdvancedSpecification(ProcessInfo configuration)
        {
            return m_ProcessOperationsService.HasAdvancedSpecification(configuration);
        }

        public bool HasMultipleArrowsConnectingToTheSameProcess(ProcessInfo configuration)
        {
            return m_ProcessOperationsService.HasMultipleArrowsConnectingToTheSameProcess(configuration);
        }

        public IProcessOperationContentControl CreateControl(ProcessOperationId id, ProcessOperationConfiguration configuration)
        {
            if (id == null)
            {
                throw new ArgumentNullException(nameof(id));
            }
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }
            // An id with no registered extension throws KeyNotFoundException from the indexer.
            return m_ProcessOperations[id].ViewBuilder.Create(configuration);
        }

        public T GetControlModel<T>(ProcessOperationId id, ProcessOperationConfiguration configuration)
            where T : ProcessOperationModel
        {
            // The caller picks T; the model builder decides whether that type is supported and may
            // throw.
            return m_ProcessOperations[id].ModelBuilder.Create<T>(configuration);
        }

        public IDictionary<ProcessModel, ArrowId> GetArrowByInputProcesses(ProcessInfo configuration)
        {
            var process = GetProcess(configuration);
            m_ProcessSpecificationModelRepository.GetInputAndOutputArrows(configuration.ModelId, process, out var incomingArrows, out _);
            // Keyed by source process, so two incoming arrows from the same process make
            // ToDictionary throw; HasMultipleArrowsConnectingToTheSameProcess can be used to
            // detect that case.
            return incomingArrows.ToDictionary(kvp => kvp.SourceNode, kvp => kvp.Id);
        }

        public IDictionary<ProcessModel, ArrowId> GetArrowByOutputProcesses(ProcessInfo configuration)
        {
            var process = GetProcess(configuration);
            m_ProcessSpecificationModelRepository.GetInputAndOutputArrows(configuration.ModelId, process, out _, out var outgoingArrows);
            // Same rule for outgoing arrows, keyed by destination process.
            return outgoingArrows.ToDictionary(kvp => kvp.DestinationNode, kvp => kvp.Id);
        }

        /// <summary>
        /// Converts domain arrow ids to plugin contract ids by Guid; the entry id is passed as null
        /// for every arrow.
        /// </summary>
        private void SetFlowToCalculated(ModelId modelId, IEnumerable<ArrowId> arrowIds)
        {
            var arrowIdEntryIdTuples = new List<Tuple<Plugin.Contract.DomainModel.ArrowId, Plugin.Contract.DomainModel.EntryId>>();
            foreach (var arrowId in arrowIds)
            {
                arrowIdEntryIdTuples.Add(new Tuple<Plugin.Contract.DomainModel.ArrowId, Plugin.Contract.DomainModel.EntryId>(new Plugin.Contract.DomainModel.ArrowId(arrowId.Guid), null));
            }
            // The plugin side identifies the document by the string form of the model id.
            m_PluginHost.Flows.SetFlowsToCalculated(new Plugin.Contract.DomainModel.Document.DocumentId(modelId.ToString()), arrowIdEntryIdTuples);
        }

        private ProcessModel GetProcess(ProcessInfo configuration)
        {
            return m_ProcessSpecificationModelRepository.GetProcess(configuration.ModelId, configuration.ProcessId);
        }

        /// <summary>
        /// On failure entry is reset to null so callers never see a partial value.
        /// </summary>
        public bool TrySelectEntry(ModelId modelId, out IEntry entry)
        {
            if (m_EntryRepository.TryGetSelectedEntry(modelId, out entry))
            {
                return true;
            }
            entry = null;
            return false;
        }

        /// <summary>
        /// Without manual flows on the affected arrows this returns true with no prompt; otherwise
        /// the user's yes or no decides.
        /// </summary>
        public bool CanSave(DomainModel.ProcessOperations.Operations.ProcessOperationConfiguration configuration, ProcessOperationModel model)
        {
            return !HasManualFlows(model) || m_DialogService.AskYesNo(string.Format(Resources.ProcessOperationOverwriteExistingFlowsTextFormat, Environment.NewLine), Resources.ProcessOperationOverwriteExistingFlowsCaption);
        }

        /// <summary>
        /// Order matters: the operation is saved first, then the affected flows are marked
        /// calculated, then the model is recalculated so the new operation fills them.
        /// </summary>
        public void Save(DomainModel.ProcessOperations.Operations.ProcessOperationConfiguration configuration, ProcessOperationModel model)
        {
            m_ProcessOperationsService.Save(new Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.SaveProcessOperation(configuration));
            SetFlowToCalculated(configuration.ModelId, model.GetArrowIdsAffectedByCalculation());
            m_PerformCalculation.Calculate(model.ModelId);
        }

        /// <summary>
        /// True if any arrow the operation will compute already holds at least one manual flow.
        /// </summary>
        private bool HasManualFlows(ProcessOperationModel model)
        {
            return model.GetArrowIdsAffectedByCalculation().Any(arrowId => m_FlowRepository.GetManualFlows(model.ModelId, arrowId).Any());
        }
    }
}
