/*
 * Registers the automatic process operation by handing its Operation.Id and its type-model, model
 * and view builders to the generic ProcessOperationExtension base.
 */
using System;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Automatic;
using Vellalia.eSankey.Calculation.UI.Values.Application;
using Vellalia.eSankey.Calculation.UI.Verification;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Automatic
{
    [IoC]
    internal class AutomaticExtension : ProcessOperationExtension<AutomaticTypeModelBuilder, AutomaticModelBuilder, AutomaticViewBuilder>
    {
        /// <summary>
        /// The type-model and model builders are passed as factories, while the view builder is
        /// passed as a single instance.
        /// </summary>
        public AutomaticExtension(Func<AutomaticTypeModelBuilder> typeModelBuilderFactory, Func<AutomaticModelBuilder> modelBuilderFactory, AutomaticViewBuilder viewBuilder)
        :base(Operation.Id, typeModelBuilderFactory, modelBuilderFactory, viewBuilder)
        {
        }
    }
}
