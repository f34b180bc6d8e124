/*
 * Builds an Automatic operation from a configuration by copying its process id and direction.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Automatic
{
    internal class AutomaticBuilder : IProcessOperationBuilder
    {
        public ProcessOperation Create(ProcessOperationConfiguration configuration)
        {
            // The cast throws InvalidCastException unless an AutomaticConfiguration is passed.
            var typedConfig = (AutomaticConfiguration)configuration;
            return new Automatic(typedConfig.ProcessId, typedConfig.Direction);
        }
    }
}
