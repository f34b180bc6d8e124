/*
 * Model for the automatic process operation; it carries only the configuration and direction
 * stored by its base class.
 */
using System.Collections.Generic;
using System.Linq;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.UI.Solution;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Automatic
{
    internal class AutomaticModel : ProcessOperationModel
    {
        public AutomaticModel(ProcessOperationConfiguration configuration, SpecificationDirection direction)
            : base(configuration, direction)
        {
        }

        internal override IEnumerable<DomainModel.Arrows.ArrowId> GetArrowIdsAffectedByCalculation()
        {
            // Always reports that no arrows are affected by calculation, returning an empty
            // sequence rather than null.
            return Enumerable.Empty<DomainModel.Arrows.ArrowId>();
        }
    }
}
