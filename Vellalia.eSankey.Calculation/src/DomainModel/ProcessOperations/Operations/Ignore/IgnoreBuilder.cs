/*
 * Builds an Ignore operation from a configuration by copying its process id and direction.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Ignore
{
    internal class IgnoreBuilder : IProcessOperationBuilder
    {
        public ProcessOperation Create(ProcessOperationConfiguration configuration)
        {
            // The cast throws InvalidCastException unless an IgnoreConfiguration is passed.
            var typedConfig = (IgnoreConfiguration)configuration;
            return new Ignore(typedConfig.ProcessId, typedConfig.Direction);
        }
    }
}
