using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.Engine.DomainModel
{
    /// <summary>
    /// A storage place of the net.
    /// </summary>
    public interface ICalcPlace : ICalcElement
    {
    }
}
