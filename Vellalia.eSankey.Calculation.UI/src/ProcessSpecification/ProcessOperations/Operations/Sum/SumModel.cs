/*
 * Sum operation model holding the chosen entry and one destination arrow.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Sum
{
    internal class SumModel : ProcessOperationModel
    {
        public SumModel(ProcessOperationConfiguration configuration, IEntry selectedEntry, ArrowId destination, SpecificationDirection direction)
            : base(configuration, direction)
        {
            SelectedEntry = selectedEntry;
            Destination = destination;
        }

        /// <summary>
        /// Settable so the view model can change the entry after a selection; Destination stays
        /// fixed.
        /// </summary>
        public IEntry SelectedEntry { get; set; }

        public ArrowId Destination { get; }

        internal override IEnumerable<ArrowId> GetArrowIdsAffectedByCalculation()
        {
            // Only this arrow is reported, so the overwrite prompt and the flow marking on save
            // concern it alone.
            return new[] { Destination };
        }
    }
}
