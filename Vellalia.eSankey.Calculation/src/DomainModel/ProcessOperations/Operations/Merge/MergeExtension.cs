/*
 * Binds the merge operation id to its converter factory, builder and validator factory by passing
 * all of them to the generic extension base class.
 */
using System;
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Merge
{
    [IoC]
    internal class MergeExtension : ProcessOperationExtension<ConvertMergeToSpecification, MergeBuilder, MergeValidator>
    {
        public MergeExtension(Func<ConvertMergeToSpecification> convertor, MergeBuilder builder, Func<MergeValidator> validatorFactory) : 
            base(Operation.Id, convertor, builder, validatorFactory)
        {
        }
    }
}
