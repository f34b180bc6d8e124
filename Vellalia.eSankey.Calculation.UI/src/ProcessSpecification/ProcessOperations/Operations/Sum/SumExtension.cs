/*
 * Registers the sum operation under Operation.Id with its builders; the view service looks
 * extensions up by this Id.
 */
using JetBrains.Annotations;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Sum;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Sum
{
    [IoC]
    internal class SumExtension : ProcessOperationExtension<SumTypeModelBuilder, SumModelBuilder, SumViewBuilder>
    {
        public SumExtension([NotNull] System.Func<SumTypeModelBuilder> typeModelBuilderFactory, [NotNull] System.Func<SumModelBuilder> modelBuilderFactory, [NotNull] SumViewBuilder viewBuilder)
            : base(Operation.Id, typeModelBuilderFactory, modelBuilderFactory, viewBuilder)
        {
        }
    }
}
