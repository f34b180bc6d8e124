/*
 * Describes the Split operation type for the operation picker: its display name, an
 * idealInputCount of 4, and a description and image for each direction. The local variable names
 * are the reverse of what they hold. splitToInput holds the SplitToOutput text and image and is
 * filed under ToOutput. splitToOutput holds the SplitToInput ones and is filed under ToInput, so
 * each direction ends up with its matching text. The ProcessInfo argument does not affect the
 * result.
 */
using System.Collections.Generic;

using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Split;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations;
using Vellalia.eSankey.Calculation.UI.Properties;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Split
{
	[IoC]
	internal class SplitTypeModelBuilder : IProcessOperationTypeModelBuilder
	{
		public ProcessOperationTypeModel Create(ProcessInfo configuration)
		{
			TypeModelDirectionBasedDataContainer splitToOutput = new TypeModelDirectionBasedDataContainer(Resources.ProcessOperationSplitToInputDescription,
			                                                                                              "ProcessOperation_SplitToInput.png");
			TypeModelDirectionBasedDataContainer splitToInput = new TypeModelDirectionBasedDataContainer(Resources.ProcessOperationSplitToOutputDescription,
			                                                                                             "ProcessOperation_SplitToOutput.png");

			Dictionary<SpecificationDirection, TypeModelDirectionBasedDataContainer> data = new Dictionary<SpecificationDirection, TypeModelDirectionBasedDataContainer>()
			                                                                                {
				                                                                                {
					                                                                                SpecificationDirection.ToOutput, splitToInput
				                                                                                },
				                                                                                {
					                                                                                SpecificationDirection.ToInput, splitToOutput
				                                                                                }
			                                                                                };

			return new ProcessOperationTypeModel(Operation.Id, Vellalia.eSankey.Calculation.Properties.Resources.ProcessOperationSplitName, idealInputCount: 4, data: data);
		}
	}
}
