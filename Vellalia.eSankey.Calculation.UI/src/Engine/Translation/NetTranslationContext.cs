using System;
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.Engine.DomainModel;
using Vellalia.eSankey.Calculation.Engine.Engine;

namespace Vellalia.eSankey.Calculation.Engine.Translation
{
    /// <summary>
    /// Input and output of translating one model into calculation nets. Translate fills Context
    /// and NetsById. The translation may add virtual nodes (a process of the net that stands for
    /// an arrow between two processes of the model), arrows that get no stored flow (hidden) and
    /// arrows whose flows belong to another arrow of the model (mapped).
    /// </summary>
    public class NetTranslationContext
    {
        private readonly Dictionary<ProcessId, Tuple<ProcessId, ProcessId>> m_VirtualNodes = new Dictionary<ProcessId, Tuple<ProcessId, ProcessId>>();

        public NetTranslationContext(ModelId modelId)
        {
            ModelId = modelId ?? throw new ArgumentNullException(nameof(modelId));
        }

        public ModelId ModelId { get; }

        public ICalculationContext Context { get; set; }

        public Dictionary<CalcNetId, ICalcNet> NetsById { get; } = new Dictionary<CalcNetId, ICalcNet>();

        public HashSet<ArrowId> HiddenArrows { get; } = new HashSet<ArrowId>();

        public Dictionary<ArrowId, ArrowId> MappedArrows { get; } = new Dictionary<ArrowId, ArrowId>();

        public void AddVirtualNode(ProcessId virtualNodeId, ProcessId originalSource, ProcessId originalDestination)
        {
            m_VirtualNodes[virtualNodeId] = Tuple.Create(originalSource, originalDestination);
        }

        public bool TryGetOriginalSourceAndDestinationProcessForVirtualNode(ProcessId processId, out ProcessId sourceProcessId, out ProcessId destinationProcessId)
        {
            if (processId != null && m_VirtualNodes.TryGetValue(processId, out var processes))
            {
                sourceProcessId = processes.Item1;
                destinationProcessId = processes.Item2;
                return true;
            }
            sourceProcessId = null;
            destinationProcessId = null;
            return false;
        }
    }
}
