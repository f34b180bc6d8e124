/*
 * Builds a Difference operation from a DifferenceConfiguration by copying the process, entry,
 * connected process and direction.
 */
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Difference
{
	internal class DifferenceBuilder : IProcessOperationBuilder
    {
        public ProcessOperation Create(ProcessOperationConfiguration configuration)
        {
            // A wrong configuration type throws InvalidCastException, and a null entry or
            // connected process throws from the Difference constructor.
            var typedConfig = (DifferenceConfiguration)configuration;
            return new Difference(typedConfig.ProcessId, typedConfig.EntryId, typedConfig.ConnectedProcessId, typedConfig.Direction);
        }
    }
}
