/*
 * Builds the runtime Sum operation from a sum configuration, carrying over its process id, chosen
 * entry id and direction.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Sum
{
    internal class SumBuilder : IProcessOperationBuilder
    {
        public ProcessOperation Create(ProcessOperationConfiguration configuration)
        {
            // Throws InvalidCastException if handed a configuration for another operation.
            var sumConfiguration = (SumConfiguration)configuration;
            // The configured entry id goes to Sum as well, which Merge does not receive.
            return new Sum( sumConfiguration.ProcessId, sumConfiguration.EntryId, sumConfiguration.Direction );
        }
    }
}
