/*
 * Registers the Transform operation as a process operation extension under the domain Transform
 * operation id. It supplies the Transform type-model builder factory, model builder factory and
 * view builder to the shared base class.
 */
using System;

using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Transform;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Transform
{
	[IoC]
	internal class TransformExtension : ProcessOperationExtension<TransformTypeModelBuilder, TransformModelBuilder, TransformViewBuilder>
	{
		public TransformExtension(Func<TransformTypeModelBuilder> typeModelBuilderFactory,
		                          Func<TransformModelBuilder> modelBuilderFactory,
		                          TransformViewBuilder viewBuilder)
			: base(Operation.Id, typeModelBuilderFactory, modelBuilderFactory, viewBuilder)
		{
		}
	}
}
