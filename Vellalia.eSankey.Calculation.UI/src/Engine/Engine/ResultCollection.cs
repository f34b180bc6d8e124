using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.eSankey.Calculation.Engine.DomainModel;

namespace Vellalia.eSankey.Calculation.Engine.Engine
{
    /// <summary>
    /// The results of the last engine run for one model: the contexts and nets it worked on, the
    /// calculation status of every element and the flows. Flows are kept per context, time class
    /// and calculation type; the engine fills the default indices (0, 0, 0).
    /// </summary>
    public class ResultCollection
    {
        private readonly List<ICalculationContext> m_Contexts = new List<ICalculationContext>();
        private readonly Dictionary<CalcNetId, ICalcNet> m_Nets = new Dictionary<CalcNetId, ICalcNet>();
        private readonly Dictionary<ICalculationContext, Dictionary<Guid, ICalculationStatus>> m_States =
            new Dictionary<ICalculationContext, Dictionary<Guid, ICalculationStatus>>();

        public FlowResults Flows { get; } = new FlowResults();

        /// <summary>
        /// Drops everything of the previous run.
        /// </summary>
        public void Reset()
        {
            m_Contexts.Clear();
            m_Nets.Clear();
            m_States.Clear();
            Flows.Clear();
        }

        /// <summary>
        /// Records the contexts and nets of a run; the first context is the default one.
        /// </summary>
        public void SetInput(IEnumerable<ICalculationContext> contexts, IDictionary<CalcNetId, ICalcNet> nets)
        {
            m_Contexts.AddRange(contexts.Where(c => c != null));
            foreach (var net in nets)
            {
                m_Nets[net.Key] = net.Value;
            }
        }

        public bool TryGetDefaults(out ICalculationContext context)
        {
            context = m_Contexts.FirstOrDefault();
            return context != null;
        }

        /// <summary>
        /// The indices of the default context, time class and calculation type; false before a
        /// run has stored its results.
        /// </summary>
        public bool TryGetDefaultIndices(out int context, out int timeClass, out int calculationType)
        {
            context = 0;
            timeClass = 0;
            calculationType = 0;
            return m_Contexts.Count > 0;
        }

        public ICalcNet FindNet(CalcNetId netIndex)
        {
            m_Nets.TryGetValue(netIndex, out var net);
            return net;
        }

        /// <summary>
        /// The status of an element in the given context, created on first use.
        /// </summary>
        public ICalculationStatus GetStatus(ICalculationContext context, ICalcElement element)
        {
            var states = GetStateDictionary(context);
            if (!states.TryGetValue(element.Id.Guid, out var status))
            {
                status = new CalculationStatus(element.Id.Guid);
                states.Add(element.Id.Guid, status);
            }
            return status;
        }

        public IEnumerable<ICalculationStatus> GetStates(ICalculationContext context)
        {
            return GetStateDictionary(context).Values.ToList();
        }

        public bool HasErrors(ICalculationContext context)
        {
            return GetStates(context).Any(s => s.NumberOfErrors > 0);
        }

        /// <summary>
        /// Every error message of the context, one per line.
        /// </summary>
        public string GetAllErrors(ICalculationContext context)
        {
            return string.Join(Environment.NewLine, GetStates(context).SelectMany(s => s.ErrorMessages));
        }

        private Dictionary<Guid, ICalculationStatus> GetStateDictionary(ICalculationContext context)
        {
            if (!m_States.TryGetValue(context, out var states))
            {
                states = new Dictionary<Guid, ICalculationStatus>();
                m_States.Add(context, states);
            }
            return states;
        }
    }

    /// <summary>
    /// Flows by context, time class and calculation type; null where a run stored none.
    /// </summary>
    public class FlowResults
    {
        private readonly Dictionary<Tuple<int, int, int>, Dictionary<ArrowEntry, CalculatedFlow>> m_Flows =
            new Dictionary<Tuple<int, int, int>, Dictionary<ArrowEntry, CalculatedFlow>>();

        public Dictionary<ArrowEntry, CalculatedFlow> this[int context, int timeClass, int calculationType]
        {
            get
            {
                m_Flows.TryGetValue(Tuple.Create(context, timeClass, calculationType), out var flows);
                return flows;
            }
            set
            {
                m_Flows[Tuple.Create(context, timeClass, calculationType)] = value;
            }
        }

        public void Clear()
        {
            m_Flows.Clear();
        }
    }
}
