/*
 * Holds the model for a Transform operation: a map from connected processes to their arrows and
 * the per-process entry ratio rows. It can report which arrows a calculation would change. Only
 * rows with a usable ratio count, and each arrow is reported once.
 */
using System.Collections.Generic;
using System.Linq;

using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Transform;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Transform
{
	internal class TransformModel : ProcessOperationModel
	{
		public TransformModel(ProcessOperationConfiguration configuration,
		                      IDictionary<ProcessModel, ArrowId> processes, 
		                      IEnumerable<ProcessEntryRatioModel> ratioModels,
		                      SpecificationDirection direction)
			: base(configuration, direction)
		{
			Processes = processes;
			RatioModels = ratioModels;
		}

		public IDictionary<ProcessModel, ArrowId> Processes { get; set; }

		public IEnumerable<ProcessEntryRatioModel> RatioModels { get; }

		/// <inheritdoc />
		internal override IEnumerable<ArrowId> GetArrowIdsAffectedByCalculation()
		{
			HashSet<ArrowId> affectedArrows = new HashSet<ArrowId>();
			// Re-keys the process map by process id so rows can find their arrow by id. Two
			// processes with the same id would make ToDictionary throw ArgumentException.
			Dictionary<DomainModel.Processes.ProcessId, ArrowId> processToArrowDictionary = Processes.ToDictionary(kvp => kvp.Key.Id, kvp => kvp.Value);

			foreach (ProcessEntryRatioModel ratio in RatioModels)
			{
				if (ratio.Ratio == null)
				{
					continue;
				}

				// Also skips NaN, since every comparison with NaN is false. For example, ratios
				// 0.5, -1, NaN and null give just the first row's arrow.
				if (!(ratio.Ratio.Value >= 0))
				{
					continue;
				}

				ArrowId arrowId;
				// Rows whose process has no arrow in the map are ignored.
				if (processToArrowDictionary.TryGetValue(ratio.Process.Id, out arrowId))
				{
					// The HashSet keeps an arrow shared by several rows from appearing twice.
					affectedArrows.Add(arrowId);
				}
			}

			return affectedArrows;
		}
	}
}
