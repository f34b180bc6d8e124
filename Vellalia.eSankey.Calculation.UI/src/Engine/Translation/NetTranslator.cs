using System;
using System.Linq;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using Vellalia.eSankey.Calculation.Engine.DomainModel;
using Vellalia.eSankey.Calculation.Engine.Engine;

namespace Vellalia.eSankey.Calculation.Engine.Translation
{
    /// <summary>
    /// Builds one net from the model: every process becomes a transition with its stored
    /// specification, every arrow between two processes of the model joins them, and the manual
    /// flows of those arrows are the known flows. The model's arrows join processes directly, so
    /// no virtual nodes, hidden or mapped arrows arise.
    /// </summary>
    [IoC]
    internal class NetTranslator : INetTranslator
    {
        private readonly IProcessRepository m_ProcessRepository;
        private readonly IArrowRepository m_ArrowRepository;
        private readonly IFlowRepository m_FlowRepository;
        private readonly IProcessSpecificationRepository m_ProcessSpecificationRepository;

        public NetTranslator(IProcessRepository processRepository, IArrowRepository arrowRepository,
            IFlowRepository flowRepository, IProcessSpecificationRepository processSpecificationRepository)
        {
            m_ProcessRepository = processRepository ?? throw new ArgumentNullException(nameof(processRepository));
            m_ArrowRepository = arrowRepository ?? throw new ArgumentNullException(nameof(arrowRepository));
            m_FlowRepository = flowRepository ?? throw new ArgumentNullException(nameof(flowRepository));
            m_ProcessSpecificationRepository = processSpecificationRepository ?? throw new ArgumentNullException(nameof(processSpecificationRepository));
        }

        public void Translate(NetTranslationContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }
            var modelId = context.ModelId;
            var net = new CalcNet(new CalcNetId(0));

            foreach (var processId in m_ProcessRepository.GetProcesses(modelId).ToList())
            {
                if (!m_ProcessRepository.TryGetProcess(modelId, processId, out var process))
                {
                    continue;
                }
                m_ProcessSpecificationRepository.TryGetSpecification(modelId, processId, out var specification);
                net.Transitions.Add(processId, new CalcTransition(processId, process.Name, specification));

                var arrowIds = process.IncomingArrowIds.Concat(process.OutgoingArrowIds)
                    .Where(a => !net.Arrows.ContainsKey(a)).ToList();
                foreach (var arrow in m_ArrowRepository.GetArrows(modelId, arrowIds))
                {
                    net.Arrows[arrow.Id] = arrow;
                }
            }

            // Only arrows with a process of the model at both ends carry flows of the net.
            foreach (var arrow in net.Arrows.Values.ToList())
            {
                if (!net.Transitions.TryGetValue(arrow.SourceNode, out var source) ||
                    !net.Transitions.TryGetValue(arrow.DestinationNode, out var destination))
                {
                    net.Arrows.Remove(arrow.Id);
                    continue;
                }
                source.OutgoingArrows.Add(arrow.Id);
                destination.IncomingArrows.Add(arrow.Id);
                net.KnownFlows.AddRange(m_FlowRepository.GetManualFlows(modelId, arrow.Id));
            }

            context.NetsById[net.Id] = net;
            context.Context = new CalculationContext(modelId, net.Id);
        }
    }
}
