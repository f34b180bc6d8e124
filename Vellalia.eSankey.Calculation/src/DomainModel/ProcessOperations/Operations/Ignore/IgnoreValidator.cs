/*
 * Validator for the Ignore operation that accepts every process in either direction and always
 * returns a success result.
 */
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Ignore
{
    [IoC]
    internal class IgnoreValidator : ProcessOperationValidator
    {
        public override ValidationResult Validate(ProcessInfo processInfo, SpecificationDirection direction)
        {
            return ValidationResult.CreateSuccessResult();
        }
    }
}
