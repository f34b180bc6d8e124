/*
 * Holds the model for a Merge operation: the configuration and direction from the base class, plus
 * the single arrow that receives the merged result.
 */
using System.Collections.Generic;

using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Merge
{
	internal class MergeModel : ProcessOperationModel
	{
		public MergeModel(ProcessOperationConfiguration configuration, ArrowId destination, SpecificationDirection direction)
			: base(configuration, direction)
		{
			Destination = destination;
		}

		public ArrowId Destination { get; }

		/// <inheritdoc />
		internal override IEnumerable<ArrowId> GetArrowIdsAffectedByCalculation()
		{
			return new[] {Destination};
		}
	}
}
