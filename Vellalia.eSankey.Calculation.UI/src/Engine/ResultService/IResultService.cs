using Vellalia.eSankey.Calculation.Engine.Engine;

namespace Vellalia.eSankey.Calculation.Engine.ResultService
{
    /// <summary>
    /// Keeps the results of the last calculation of each model.
    /// </summary>
    public interface IResultService
    {
        /// <summary>
        /// The model's result collection, created empty on first use.
        /// </summary>
        ResultCollection GetResults(ModelId modelId);

        void UpdateResults(ModelId modelId, ResultCollection results);
    }
}
