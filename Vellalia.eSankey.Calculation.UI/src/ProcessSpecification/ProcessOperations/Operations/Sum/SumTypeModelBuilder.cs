/*
 * Describes the sum operation for the operation list, with one description and one image for each
 * direction.
 */
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Sum;
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.UI.Properties;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Sum
{
    [IoC]
    internal class SumTypeModelBuilder : IProcessOperationTypeModelBuilder
    {
        public ProcessOperationTypeModel Create(ProcessInfo configuration)
        {
            var outputModel = new TypeModelDirectionBasedDataContainer(Resources.ProcessOperationSumToOutputDescription, "ProcessOperation_SumToOutput.png");
            var inputModel = new TypeModelDirectionBasedDataContainer(Resources.ProcessOperationSumToInputDescription, "ProcessOperation_SumToInput.png");
            var directions = new Dictionary<SpecificationDirection, TypeModelDirectionBasedDataContainer>();
            directions.Add(SpecificationDirection.Output, outputModel);
            directions.Add(SpecificationDirection.Input, inputModel);
            // The 2 is the order index the view service sorts the list by. The name comes from the
            // Calculation project's resources, while the descriptions come from the UI resources.
            return new ProcessOperationTypeModel(Operation.Id, Vellalia.eSankey.Calculation.Properties.Resources.ProcessOperationSumName, 2, directions);
        }
    }
}
