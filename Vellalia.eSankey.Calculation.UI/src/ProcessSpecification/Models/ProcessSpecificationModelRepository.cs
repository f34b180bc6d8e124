/*
 * Turns domain processes and arrows into dialog models and writes edited specifications back. Ids
 * are resolved through the process and arrow repositories, and anything that is not found gives
 * null or is left out. Saving runs three steps in order: it copies the edited data set into the
 * domain specification, stores that specification, then dispatches ProcessSpecified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.Core;
using Vellalia.Core.DomainModel;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    /// <summary>
    /// Reads processes and arrows for the dialogs and stores edited specifications. Storing one
    /// tells the domain that the process is now specified by hand.
    /// </summary>
    [IoC]
    internal class ProcessSpecificationModelRepository : IProcessSpecificationModelRepository
    {
        private readonly IProcessRepository m_ProcessRepository;
        private readonly IArrowRepository m_ArrowRepository;
        private readonly IProcessSpecificationRepository m_ProcessSpecificationRepository;
        private readonly IDomainEventDispatcher m_DomainEventDispatcher;

        public ProcessSpecificationModelRepository(IProcessRepository processRepository, IArrowRepository arrowRepository,
            IProcessSpecificationRepository processSpecificationRepository, IDomainEventDispatcher domainEventDispatcher)
        {
            m_ProcessRepository = processRepository ?? throw new ArgumentNullException(nameof(processRepository));
            m_ArrowRepository = arrowRepository ?? throw new ArgumentNullException(nameof(arrowRepository));
            m_ProcessSpecificationRepository = processSpecificationRepository ?? throw new ArgumentNullException(nameof(processSpecificationRepository));
            m_DomainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
        }

        public ProcessModel GetProcess(ModelId modelId, ProcessId processId)
        {
            // Returns null for a process the repository does not hold, instead of throwing.
            return m_ProcessRepository.TryGetProcess(modelId, processId, out var process)
                ? new ProcessModel(process.Id, process.Name)
                : null;
        }

        public void GetInputAndOutputArrows(ModelId modelId, ProcessModel processModel, out IEnumerable<ArrowModel> incomingArrowModels, out IEnumerable<ArrowModel> outgoingArrowModels)
        {
            // Both outs start empty, so an early return still hands the caller enumerables that
            // are not null.
            incomingArrowModels = Enumerable.Empty<ArrowModel>();
            outgoingArrowModels = Enumerable.Empty<ArrowModel>();
            // The process is read again by id, so the arrow ids come from the stored process and
            // not from the model that was passed in.
            if (processModel == null || !m_ProcessRepository.TryGetProcess(modelId, processModel.Id, out var process))
            {
                return;
            }
            incomingArrowModels = CreateModels(modelId, process.IncomingArrowIds);
            outgoingArrowModels = CreateModels(modelId, process.OutgoingArrowIds);
        }

        public void SaveProcessSpecification(ModelId modelId, ProcessSpecificationModel specification)
        {
            if (specification == null)
            {
                throw new ArgumentNullException(nameof(specification));
            }
            // This must run before Save, because it writes the edited data set into
            // specification.Specification, which is the object that gets stored.
            specification.SaveToOriginal();
            m_ProcessSpecificationRepository.Save(modelId, specification.Specification);
            // Dispatched only after Save returns; if Save throws, no event is sent.
            m_DomainEventDispatcher.Dispatch(new ProcessSpecified(modelId, specification.Specification.ProcessId));
        }

        /// <summary>
        /// Arrows whose processes cannot be read are left out.
        /// </summary>
        private List<ArrowModel> CreateModels(ModelId modelId, IEnumerable<ArrowId> arrowIds)
        {
            var models = new List<ArrowModel>();
            // Ids that the arrow repository does not return give no model.
            foreach (var arrow in m_ArrowRepository.GetArrows(modelId, arrowIds.ToList()))
            {
                var source = GetProcess(modelId, arrow.SourceNode);
                var destination = GetProcess(modelId, arrow.DestinationNode);
                // An arrow is kept only when both end processes resolve; for example, an arrow
                // whose destination process is gone is skipped without an error.
                if (source != null && destination != null)
                {
                    models.Add(new ArrowModel(arrow, source, destination));
                }
            }
            return models;
        }
    }
}
