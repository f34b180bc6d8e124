/*
 * Turns an automatic operation's configuration into a process specification by returning the
 * base's empty specification, with no inputs, outputs or formulas added here; the three services
 * are only forwarded to the base.
 */
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Automatic
{
    [IoC]
    internal class ConvertAutomaticToSpecification : ConvertProcessOperationToSpecification
    {
        public ConvertAutomaticToSpecification(IProcessOperationsService processOperationsService, IProcessSpecificationRepository processSpecificationRepository, ISpecifyProcessDomainService specifyProcessDomainService) : base(processOperationsService, processSpecificationRepository, specifyProcessDomainService)
        {
        }

        public override ProcessSpecification Convert(ProcessOperationConfiguration configuration)
        {
            // The Difference and Transform converters start from
            // GetEmptyUserDefinedProcessSpecification and Ignore from the unspecified variant, but
            // this one uses the plain empty specification.
            return GetEmptyProcessSpecification(configuration);
        }
    }
}
