/*
 * Builds split models by overriding three hooks of a ratio-based base builder that is given the
 * view service. One hook makes a blank ratio model for a process, one loads the ratios already
 * stored for the process, and one assembles the final SplitModel. Process models are looked up
 * through the specification repository, and stored ratios come from the operations service.
 */
using System.Collections.Generic;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Split;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using JetBrains.Annotations;
using Domain = Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Split;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Split
{
    [IoC]
    internal class SplitModelBuilder : ProcessRatioProcessOperationBuilder<SplitModel, ProcessRatioModel>
    {
        private readonly IProcessOperationsService m_ProcessOperationsService;
        private readonly IProcessSpecificationModelRepository m_ProcessSpecificationModelRepository;

        public SplitModelBuilder(IProcessOperationsViewService processOperationsViewService, [NotNull] IProcessOperationsService processOperationsService,
            [NotNull] IProcessSpecificationModelRepository processSpecificationModelRepository)
            :base(processOperationsViewService)
        {
            m_ProcessOperationsService = processOperationsService;
            m_ProcessSpecificationModelRepository = processSpecificationModelRepository;
        }

        /// <summary>
        /// Only the process is supplied, so no ratio is assigned here, unlike the stored ratio
        /// models built below.
        /// </summary>
        protected override ProcessRatioModel BuildNewRatioModel(ModelId modelId, ProcessId processId)
        {
            return new ProcessRatioModel(m_ProcessSpecificationModelRepository.GetProcess(modelId, processId));
        }

        /// <summary>
        /// Returns the stored ratios only for processes in the given collection, in the order
        /// GetRatios yields them. Stored ratios for P1, P2 and P3 with processes {P1, P3} give two
        /// models. A process with no stored split gives an empty list.
        /// </summary>
        protected override List<ProcessRatioModel> GetSpecifiedProcessRatioModels(ProcessOperationConfiguration configuration, ICollection<ProcessId> processes)
        {
            var ratioModels = new List<ProcessRatioModel>();
            if (m_ProcessOperationsService.TryGetProcessOperationForProcess(configuration.ProcessInfo, out Domain.Split split))
            {
                var processRatios = split.GetRatios();
                foreach (var processRatio in processRatios)
                {
                    if (processes.Contains(processRatio.ProcessId))
                    {
                        // Each ratio model gets a fresh process model from the repository, keyed
                        // by the configuration's model id and the stored process id, and then
                        // takes the stored ratio.
                        var processModel = new ProcessRatioModel(
                            m_ProcessSpecificationModelRepository.GetProcess(configuration.ProcessInfo.ModelId, processRatio.ProcessId))
                        {
                            Ratio = processRatio.Ratio
                        };
                        ratioModels.Add(processModel);
                    }
                }
            }
            return ratioModels;
        }

        protected override SplitModel BuildOperationModel(ProcessOperationConfiguration configuration, IDictionary<ProcessModel, ArrowId> arrowByProcesses,
            IEnumerable<ProcessRatioModel> ratioModels)
        {
            // The direction is taken from the configuration, so the model keeps the side the user
            // is specifying.
            return new SplitModel(configuration, arrowByProcesses, ratioModels, configuration.Direction);
        }
    }
}
