/*
 * Registers the split operation under Operation.Id with its builders. The view service keys
 * extensions by this Id, so it must not clash with another extension's Id.
 */
using JetBrains.Annotations;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Split;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Split
{
    [IoC]
    internal class SplitExtension : ProcessOperationExtension<SplitTypeModelBuilder, SplitModelBuilder, SplitViewBuilder>
    {
        public SplitExtension([NotNull] System.Func<SplitTypeModelBuilder> typeModelBuilderFactory,
            [NotNull] System.Func<SplitModelBuilder> modelBuilderFactory, [NotNull] SplitViewBuilder viewBuilder)
            : base(Operation.Id, typeModelBuilderFactory, modelBuilderFactory, viewBuilder)
        {
        }
    }
}
