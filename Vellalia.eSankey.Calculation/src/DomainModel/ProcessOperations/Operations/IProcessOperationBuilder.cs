/*
 * Internal contract that creates a ProcessOperation from its configuration.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations
{
    internal interface IProcessOperationBuilder
    {
        ProcessOperation Create(ProcessOperationConfiguration configuration);
    }
}
