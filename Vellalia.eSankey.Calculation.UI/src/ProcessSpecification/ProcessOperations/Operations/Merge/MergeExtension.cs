/*
 * Registers the Merge operation as a process operation extension under the domain Merge operation
 * id. It hands the type-model builder factory, model builder factory and view builder to the
 * shared base class.
 */
using System;

using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Merge;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Merge
{
	[IoC]
	internal class MergeExtension : ProcessOperationExtension<MergeTypeModelBuilder, MergeModelBuilder, MergeViewBuilder>
	{
		public MergeExtension(Func<MergeTypeModelBuilder> typeModelBuilderFactory, Func<MergeModelBuilder> modelBuilderFactory, MergeViewBuilder viewBuilder)
			: base(Operation.Id, typeModelBuilderFactory, modelBuilderFactory, viewBuilder)
		{
		}
	}
}
