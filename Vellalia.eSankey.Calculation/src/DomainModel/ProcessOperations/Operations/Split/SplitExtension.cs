/*
 * Binds the split operation id to its converter factory, builder and validator factory by passing
 * all of them to the generic extension base class.
 */
using System;
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Split
{
    [IoC]
    internal class SplitExtension : ProcessOperationExtension<ConvertSplitToSpecification, SplitBuilder, SplitValidator>
    {
        public SplitExtension(Func<ConvertSplitToSpecification> convertor, SplitBuilder builder, Func<SplitValidator> validatorFactory) : 
            base(Operation.Id, convertor, builder, validatorFactory)
        {
        }
    }
}
