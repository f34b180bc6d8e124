using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;

namespace Vellalia.eSankey.Calculation.Engine.DomainModel
{
    /// <summary>
    /// A process of the net: its specification (null when the process has none) and the arrows
    /// that enter and leave it.
    /// </summary>
    public interface ICalcTransition : ICalcElement
    {
        IProcessSpecification Specification { get; }
        IList<ArrowId> IncomingArrows { get; }
        IList<ArrowId> OutgoingArrows { get; }
    }

    public class CalcTransition : ICalcTransition
    {
        public CalcTransition(Calculation.DomainModel.Processes.ProcessId id, string name, IProcessSpecification specification)
        {
            Id = id;
            Name = name ?? string.Empty;
            Specification = specification;
        }

        public Calculation.DomainModel.Processes.ProcessId Id { get; }
        public string Name { get; }
        public IProcessSpecification Specification { get; }
        public IList<ArrowId> IncomingArrows { get; } = new List<ArrowId>();
        public IList<ArrowId> OutgoingArrows { get; } = new List<ArrowId>();
    }
}
