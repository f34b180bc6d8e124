/*
 * Internal contract that turns a process operation configuration into a ProcessSpecification.
 */
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations
{
    internal interface IConvertProcessOperationToSpecification
    {
        ProcessSpecification Convert(ProcessOperationConfiguration configuration);
    }
}
