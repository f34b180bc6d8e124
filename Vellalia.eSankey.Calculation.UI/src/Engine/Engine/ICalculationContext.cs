using Vellalia.eSankey.Calculation.Engine.DomainModel;

namespace Vellalia.eSankey.Calculation.Engine.Engine
{
    /// <summary>
    /// What one calculation works on: the model and the net to solve.
    /// </summary>
    public interface ICalculationContext
    {
        ModelId ModelId { get; }
        CalcNetId NetIndex { get; }
    }

    public class CalculationContext : ICalculationContext
    {
        public CalculationContext(ModelId modelId, CalcNetId netIndex)
        {
            ModelId = modelId;
            NetIndex = netIndex;
        }

        public ModelId ModelId { get; }
        public CalcNetId NetIndex { get; }
    }
}
