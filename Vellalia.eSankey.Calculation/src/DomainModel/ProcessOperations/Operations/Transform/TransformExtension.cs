/*
 * Links the Transform operation's id to its converter, builder and validator by passing them to
 * the generic extension base; the converter and validator are given as factories.
 */
using System;
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Transform
{
    [IoC]
    internal class TransformExtension : ProcessOperationExtension<ConvertTransformToSpecification, TransformBuilder, TransformValidator>
    {
        public TransformExtension(Func<ConvertTransformToSpecification> convertor, TransformBuilder builder, Func<TransformValidator> validatorFactory) : base(Operation.Id, convertor, builder, validatorFactory)
        {
        }
    }
}
