/*
 * Creates a Transform from a TransformConfiguration and copies each configured process, entry and
 * ratio in list order.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Transform
{
    internal class TransformBuilder : IProcessOperationBuilder
    {
        public ProcessOperation Create(ProcessOperationConfiguration configuration)
        {
            // Throws InvalidCastException for any other configuration type.
            var typedConfig = (TransformConfiguration)configuration;
            var transform = new Transform(typedConfig.ProcessId, typedConfig.Direction);
            // The list order is kept as the order in which the ratio items are stored.
            foreach (var processEntryRatio in typedConfig.ProcessEntryRatios)
            {
                transform.AddProcessEntryRatio(processEntryRatio.ProcessId, processEntryRatio.EntryId, processEntryRatio.Ratio);
            }
            return transform;
        }
    }
}
