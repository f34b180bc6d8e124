/*
 * Binds the sum operation id to its converter factory, builder and validator factory by passing
 * all of them to the generic extension base class.
 */
using System;
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Sum
{
    [IoC]
    internal class SumExtension : ProcessOperationExtension<ConvertSumToSpecification, SumBuilder, SumValidator>
    {
        public SumExtension(Func<ConvertSumToSpecification> convertor, SumBuilder builder, Func<SumValidator> validatorFactory) : 
            base(Operation.Id, convertor, builder, validatorFactory)
        {
        }
    }
}
