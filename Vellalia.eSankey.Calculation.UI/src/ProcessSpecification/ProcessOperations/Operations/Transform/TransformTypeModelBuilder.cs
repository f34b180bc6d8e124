/*
 * Describes the transform operation type for the operation picker: its operation id, localized
 * name, the constant 5 and, for each direction, a description and an icon file name.
 */
using System.Collections.Generic;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Transform;
using Vellalia.eSankey.Calculation.UI.Properties;
using Resources = Vellalia.eSankey.Calculation.Properties.Resources;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Transform
{
	[IoC]
	class TransformTypeModelBuilder
		: IProcessOperationTypeModelBuilder
	{
		public ProcessOperationTypeModel Create(
			ProcessInfo configuration)
		{
			var transformInputModelInfo = new TypeModelDirectionBasedDataContainer(
				Properties.Resources.ProcessOperationTransformToInputDescription,
				"ProcessOperation_TransformToInput.png");
			var transformOutputModelInfo = new TypeModelDirectionBasedDataContainer(
				Properties.Resources.ProcessOperationTransformToOutputDescription,
				"ProcessOperation_TransformToOutput.png");
			// The mapping is crossed: input-to-output shows the 'to output' text and icon,
			// output-to-input the 'to input' ones.
			var directionModelInfo = new Dictionary<SpecificationDirection, TypeModelDirectionBasedDataContainer>
			{
				{ SpecificationDirection.InputToOutput, transformOutputModelInfo },
				{ SpecificationDirection.OutputToInput, transformInputModelInfo },
			};

			return new ProcessOperationTypeModel(
				Operation.Id,
				Resources.ProcessOperationTransformName,
				5,
				directionModelInfo);
		}
	}
}
