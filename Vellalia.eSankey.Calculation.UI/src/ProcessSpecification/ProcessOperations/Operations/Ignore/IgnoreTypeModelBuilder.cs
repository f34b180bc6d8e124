/*
 * Describes the ignore operation type for the operation picker, passing its operation id,
 * localized name, the constant 6 and per-direction display data to ProcessOperationTypeModel.
 */
using System.Collections.Generic;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.UI.Properties;
using Resources = Vellalia.eSankey.Calculation.Properties.Resources;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Ignore
{
	[IoC]
	class IgnoreTypeModelBuilder
		: IProcessOperationTypeModelBuilder
	{
		public ProcessOperationTypeModel Create(
			ProcessInfo configuration)
		{
			var ignoreModelInputInfos = new TypeModelDirectionBasedDataContainer(
				Properties.Resources.ProcessOperationIgnoreDescription,
				"ProcessOperation_Ignore.png");
			var ignoreModelOutputInfos = new TypeModelDirectionBasedDataContainer(
				Properties.Resources.ProcessOperationIgnoreDescription,
				"ProcessOperation_Ignore.png");
			// Both directions show the same description and icon, yet each direction gets its own
			// container instance.
			var directionModelInfos = new Dictionary<SpecificationDirection, TypeModelDirectionBasedDataContainer>
			{
				{ SpecificationDirection.InputToOutput, ignoreModelInputInfos },
				{ SpecificationDirection.OutputToInput, ignoreModelOutputInfos },
			};

			return new ProcessOperationTypeModel(
				DomainModel.ProcessOperations.Operations.Ignore.Operation.Id,
				Resources.ProcessOperationIgnoreName,
				6,
				directionModelInfos);
		}
	}
}
