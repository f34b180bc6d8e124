/*
 * Describes the difference operation type for the operation picker: its operation id, localized
 * name, the constant 3 and, for each specification direction, a description text and an icon file
 * name.
 */
using System.Collections.Generic;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Difference;
using Vellalia.eSankey.Calculation.UI.Properties;
using Resources = Vellalia.eSankey.Calculation.Properties.Resources;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Difference
{
	[IoC]
	class DifferenceTypeModelBuilder
		: IProcessOperationTypeModelBuilder
	{
		public ProcessOperationTypeModel Create(
			ProcessInfo configuration)
		{
			var differenceInputModelInfo = new TypeModelDirectionBasedDataContainer(
				Properties.Resources.ProcessOperationDifferenceToInputDescription,
				"ProcessOperation_DifferenceToInput.png");
			var differenceOutputModelInfo = new TypeModelDirectionBasedDataContainer(
				Properties.Resources.ProcessOperationDifferenceToOutputDescription,
				"ProcessOperation_DifferenceToOutput.png");
			// The mapping is crossed: input-to-output gets the 'to output' text and icon,
			// output-to-input the 'to input' ones.
			var directionModelInfo = new Dictionary<SpecificationDirection, TypeModelDirectionBasedDataContainer>();
			directionModelInfo.Add(SpecificationDirection.InputToOutput, differenceOutputModelInfo);
			directionModelInfo.Add(SpecificationDirection.OutputToInput, differenceInputModelInfo);

			return new ProcessOperationTypeModel(
				Operation.Id,
				Resources.ProcessOperationDifferenceName,
				3,
				directionModelInfo);
		}
	}
}
