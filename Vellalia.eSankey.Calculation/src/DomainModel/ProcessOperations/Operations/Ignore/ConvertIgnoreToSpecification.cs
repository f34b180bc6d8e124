/*
 * Turns an Ignore operation's configuration into the base's empty unspecified specification, adds
 * nothing and does not read the direction; the three services are only forwarded to the base.
 */
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Ignore
{
    [IoC]
    internal class ConvertIgnoreToSpecification : ConvertProcessOperationToSpecification
    {
        public ConvertIgnoreToSpecification(IProcessOperationsService processOperationsService, IProcessSpecificationRepository processSpecificationRepository, ISpecifyProcessDomainService specifyProcessDomainService) : base(processOperationsService, processSpecificationRepository, specifyProcessDomainService)
        {
        }

        public override ProcessSpecification Convert(ProcessOperationConfiguration configuration)
        {
            // This converter uses the unspecified variant, while the other converters return the
            // plain empty specification or the user-defined one.
            var specification = GetEmptyUnspecifiedProcessSpecification(configuration);

            return specification;
        }
    }
}
