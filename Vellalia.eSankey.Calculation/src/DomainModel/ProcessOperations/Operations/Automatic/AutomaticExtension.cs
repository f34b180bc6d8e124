/*
 * Links the automatic operation's id to its converter, builder and validator by passing them to
 * the generic extension base; the converter and validator are given as factories and the builder
 * as one instance.
 */
using System;
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Automatic
{
	[IoC]
    internal class AutomaticExtension : ProcessOperationExtension<ConvertAutomaticToSpecification, AutomaticBuilder, AutomaticValidator>
    {
        public AutomaticExtension(Func<ConvertAutomaticToSpecification> convertor, AutomaticBuilder builder, Func<AutomaticValidator> validatorFactory) : base(Operation.Id, convertor, builder, validatorFactory)
        {
        }
    }
}
