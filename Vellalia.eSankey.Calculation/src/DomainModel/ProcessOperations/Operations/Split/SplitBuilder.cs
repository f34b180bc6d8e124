/*
 * Creates the stored Split from a SplitConfiguration, copying the process, the direction and every
 * ratio in configuration order. Any other configuration type throws InvalidCastException at the
 * cast.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Split
{
    internal class SplitBuilder : IProcessOperationBuilder
    {
        public ProcessOperation Create(ProcessOperationConfiguration configuration)
        {
            var splitConfiguration = (SplitConfiguration)configuration;
            var operation = new Split( splitConfiguration.ProcessId, splitConfiguration.Direction);
            foreach (var ratioConfiguration in splitConfiguration.ProcessRatios)
            {
                operation.AddProcessRatio(ratioConfiguration.ProcessId, ratioConfiguration.Ratio);
            }
            return operation;
        }
    }
}
