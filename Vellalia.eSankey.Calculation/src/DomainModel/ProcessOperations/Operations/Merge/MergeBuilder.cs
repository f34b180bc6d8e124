/*
 * Builds the runtime Merge operation from a merge configuration, carrying over only the process id
 * and the direction of the merge.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Merge
{
    internal class MergeBuilder : IProcessOperationBuilder
    {
        public ProcessOperation Create(ProcessOperationConfiguration configuration)
        {
            // Throws InvalidCastException if handed a configuration for another operation.
            var mergeConfiguration = (MergeConfiguration)configuration;
            // No entry id is passed, unlike Sum.
            return new Merge(mergeConfiguration.ProcessId, mergeConfiguration.Direction);
        }
    }
}
