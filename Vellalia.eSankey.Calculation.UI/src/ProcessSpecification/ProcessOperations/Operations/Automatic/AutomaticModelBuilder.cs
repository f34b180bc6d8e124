/*
 * Creates the AutomaticModel for a process operation configuration, taking the direction from the
 * configuration itself.
 */
using System;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Automatic;
using Vellalia.eSankey.Calculation.UI.Values.Application;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Automatic
{
    [IoC]
    internal class AutomaticModelBuilder : IProcessOperationModelBuilder
    {
        public T Create<T>(ProcessOperationConfiguration configuration) where T : ProcessOperationModel
        {
            // The check passes only when T is AutomaticModel or derives from it. Asking for
            // ProcessOperationModel itself throws NotSupportedException.
            if (!typeof(AutomaticModel).IsAssignableFrom(typeof(T)))
                throw new NotSupportedException($"{nameof(T)} must be {nameof(AutomaticModel)}");

            return new AutomaticModel(configuration, configuration.Direction) as T;
        }
    }
}
