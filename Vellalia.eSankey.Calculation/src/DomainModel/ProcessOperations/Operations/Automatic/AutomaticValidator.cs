/*
 * Validator for the automatic operation that accepts every process in either direction and always
 * returns a success result.
 */
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Automatic
{
    [IoC]
    internal class AutomaticValidator : ProcessOperationValidator
    {
        public override ValidationResult Validate(ProcessInfo processInfo, SpecificationDirection direction)
        {
            return ValidationResult.CreateSuccessResult();
        }
    }
}
