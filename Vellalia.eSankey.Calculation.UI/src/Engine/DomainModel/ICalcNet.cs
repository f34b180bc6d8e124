/*
 * Defines the net the engine solves and CalcNet, a plain holder for it: transitions and places
 * keyed by process id, arrows keyed by arrow id, and the user's flows in a list.
 */
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.Engine.DomainModel
{
    /// <summary>
    /// The network the engine solves: processes (transitions), storage places, the arrows between
    /// the processes and the flows the user entered.
    /// </summary>
    public interface ICalcNet
    {
        CalcNetId Id { get; }
        Dictionary<ProcessId, ICalcTransition> Transitions { get; }
        Dictionary<ProcessId, ICalcPlace> Places { get; }
        Dictionary<ArrowId, Arrow> Arrows { get; }
        List<Flow> KnownFlows { get; }
    }

    public class CalcNet : ICalcNet
    {
        public CalcNet(CalcNetId id)
        {
            Id = id;
        }

        public CalcNetId Id { get; }
        /// <summary>
        /// Each collection starts empty and has no setter, so the net is filled by adding to these
        /// instances; nothing here keeps Transitions and Places keys apart.
        /// </summary>
        public Dictionary<ProcessId, ICalcTransition> Transitions { get; } = new Dictionary<ProcessId, ICalcTransition>();
        public Dictionary<ProcessId, ICalcPlace> Places { get; } = new Dictionary<ProcessId, ICalcPlace>();
        public Dictionary<ArrowId, Arrow> Arrows { get; } = new Dictionary<ArrowId, Arrow>();
        public List<Flow> KnownFlows { get; } = new List<Flow>();
    }
}
