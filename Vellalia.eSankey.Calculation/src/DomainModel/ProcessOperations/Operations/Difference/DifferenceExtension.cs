/*
 * Links the difference operation's id to its converter, builder and validator by passing them to
 * the generic extension base; the converter and validator are given as factories.
 */
using System;
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Difference
{
	[IoC]
    internal class DifferenceExtension : ProcessOperationExtension<ConvertDifferenceToSpecification, DifferenceBuilder, DifferenceValidator>
    {
        public DifferenceExtension(Func<ConvertDifferenceToSpecification> convertor, DifferenceBuilder builder, Func<DifferenceValidator> validatorFactory) : base(Operation.Id, convertor, builder, validatorFactory)
        {
        }
    }
}
