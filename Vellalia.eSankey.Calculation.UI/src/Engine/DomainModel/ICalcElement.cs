using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.Engine.DomainModel
{
    /// <summary>
    /// An element of a calculation net that gets a calculation status of its own.
    /// </summary>
    public interface ICalcElement
    {
        ProcessId Id { get; }
        string Name { get; }
    }
}
