/*
 * Registers the difference operation with the process-operation framework by passing its operation
 * id, both model-builder factories and the view builder to the generic ProcessOperationExtension
 * base.
 */
using System;
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Difference
{
	[IoC]
	internal class DifferenceExtension
		: ProcessOperationExtension<
			DifferenceTypeModelBuilder,
			DifferenceModelBuilder,
			DifferenceViewBuilder>
	{
		public DifferenceExtension(
			Func<DifferenceTypeModelBuilder> typeModelBuilderFactory,
			Func<DifferenceModelBuilder> modelBuilderFactory,
			DifferenceViewBuilder viewBuilder
			)
			: base(
				DomainModel.ProcessOperations.Operations.Difference.Operation.Id,
				typeModelBuilderFactory,
				modelBuilderFactory,
				viewBuilder)
		{
		}
	}
}
