/*
 * Registers the ignore operation with the process-operation framework by handing its operation id,
 * both builder factories and the view builder to the generic ProcessOperationExtension base.
 */
using System;
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Ignore
{
	[IoC]
	internal class IgnoreExtension
	: ProcessOperationExtension<
		IgnoreTypeModelBuilder,
		IgnoreModelBuilder,
		IgnoreViewBuilder>
	{
		public IgnoreExtension(
			Func<IgnoreTypeModelBuilder> typeModelBuilderFactory,
			Func<IgnoreModelBuilder> modelBuilderFactory,
			IgnoreViewBuilder viewBuilder
			)
			: base(
				DomainModel.ProcessOperations.Operations.Ignore.Operation.Id,
				typeModelBuilderFactory,
				modelBuilderFactory,
				viewBuilder)
		{
		}
	}
}
