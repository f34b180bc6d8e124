/*
 * Holds the editing state of a difference operation: the candidate processes mapped to their
 * arrows, plus the entry and process the user has selected, both of which can be changed after
 * construction.
 */
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Difference
{
	internal class DifferenceModel
		: ProcessOperationModel
	{		
		public DifferenceModel(
			ProcessOperationConfiguration configuration,
			IDictionary<ProcessModel, ArrowId> processes,
			IEntry selectedEntry,
			ProcessModel selectedProcess,
			SpecificationDirection direction)
			: base(configuration, direction)
		{
			Processes = processes;
			SelectedEntry = selectedEntry;
			SelectedProcess = selectedProcess;
		}
		public IDictionary<ProcessModel, ArrowId> Processes { get; }
		public IEntry SelectedEntry { get; set; }
		public ProcessModel SelectedProcess { get; set; }


		/// <summary>
		/// The result holds just the arrow mapped to SelectedProcess, so SelectedProcess must be
		/// one of the Processes keys whenever this is called.
		/// </summary>
		internal override IEnumerable<ArrowId> GetArrowIdsAffectedByCalculation()
		{
			return new[] { Processes[SelectedProcess] };
		}
	}

}
