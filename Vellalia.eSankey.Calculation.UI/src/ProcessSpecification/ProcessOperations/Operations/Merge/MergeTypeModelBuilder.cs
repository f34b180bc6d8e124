/*
 * Describes the Merge operation type for the operation picker: its display name, a fixed third
 * argument of 1, and a description and image for each direction. The two local variable names are
 * the reverse of what they hold. The ToOutput entry gets the MergeToOutput description and image,
 * and ToInput gets the MergeToInput ones. The result does not depend on the ProcessInfo passed in.
 */
using System.Collections.Generic;

using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Merge;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations;
using Vellalia.eSankey.Calculation.UI.Properties;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Merge
{
	[IoC]
	internal class MergeTypeModelBuilder : IProcessOperationTypeModelBuilder
	{
		public ProcessOperationTypeModel Create(ProcessInfo configuration)
		{
			TypeModelDirectionBasedDataContainer mergeToInput = new TypeModelDirectionBasedDataContainer(Resources.ProcessOperationMergeToOutputDescription,
			                                                                                             "ProcessOperation_MergeToOutput.png");
			TypeModelDirectionBasedDataContainer mergeToOutput = new TypeModelDirectionBasedDataContainer(Resources.ProcessOperationMergeToInputDescription,
			                                                                                              "ProcessOperation_MergeToInput.png");
			Dictionary<SpecificationDirection, TypeModelDirectionBasedDataContainer> data = new Dictionary<SpecificationDirection, TypeModelDirectionBasedDataContainer>();
			data.Add(SpecificationDirection.ToOutput, mergeToInput);
			data.Add(SpecificationDirection.ToInput, mergeToOutput);

			return new ProcessOperationTypeModel(Operation.Id, Vellalia.eSankey.Calculation.Properties.Resources.ProcessOperationMergeName, 1, data);
		}
	}
}
