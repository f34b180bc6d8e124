/*
 * Links the Ignore operation's id to its converter, builder and validator by passing them to the
 * generic extension base; the converter and validator are given as factories.
 */
using System;
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Ignore
{
	[IoC]
    internal class IgnoreExtension : ProcessOperationExtension<ConvertIgnoreToSpecification, IgnoreBuilder, IgnoreValidator>
    {
        public IgnoreExtension(Func<ConvertIgnoreToSpecification> convertor, IgnoreBuilder builder, Func<IgnoreValidator> validatorFactory) : base(Operation.Id, convertor, builder, validatorFactory)
        {
        }
    }
}
