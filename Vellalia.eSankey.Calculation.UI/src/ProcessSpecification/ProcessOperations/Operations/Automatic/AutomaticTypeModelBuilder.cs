/*
 * Describes the automatic operation for selection lists: its name comes from resources, and both
 * directions get the same formatted description and the same icon.
 */
using System;
using System.Collections.Generic;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Automatic;
using Vellalia.eSankey.Calculation.Properties;
using Vellalia.eSankey.Calculation.UI.Values.Application;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Automatic
{
    [IoC]
    internal class AutomaticTypeModelBuilder : IProcessOperationTypeModelBuilder
    {
        public ProcessOperationTypeModel Create(ProcessInfo configuration)
        {
            // Environment.NewLine is supplied as the format argument, so the resource text can
            // place line breaks. The input and output descriptions come out identical.
            var outputProcessOperationDescription = string.Format(Properties.Resources.ProcessOperationAutomaticDescriptionFormat, Environment.NewLine);
            var inputProcessOperationDescription = string.Format(Properties.Resources.ProcessOperationAutomaticDescriptionFormat, Environment.NewLine);

            // One entry per direction, so a lookup by either Input or Output finds a description
            // and an image.
            var descriptions = new Dictionary<SpecificationDirection, TypeModelDirectionBasedDataContainer>
            {
                {SpecificationDirection.Output, new TypeModelDirectionBasedDataContainer(outputProcessOperationDescription, "ProcessOperation_Automatic.png")},
                {SpecificationDirection.Input, new TypeModelDirectionBasedDataContainer(inputProcessOperationDescription, "ProcessOperation_Automatic.png")}
            };

            return new ProcessOperationTypeModel(Operation.Id, Resources.ProcessOperationAutomaticName, 0, descriptions);
        }
    }
}
