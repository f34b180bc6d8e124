/*
 * Model for the ignore operation, carrying nothing beyond the base configuration and direction.
 */
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Ignore
{
	internal class IgnoreModel : ProcessOperationModel
	{
		public IgnoreModel(
			ProcessOperationConfiguration configuration,
			SpecificationDirection direction)
			: base(configuration, direction)
		{
		}

		/// <summary>
		/// A new empty array, so the ignore operation reports no arrows as affected by calculation.
		/// </summary>
		internal override IEnumerable<ArrowId> GetArrowIdsAffectedByCalculation()
		{
			return new ArrowId[0];
		}
	}
}
