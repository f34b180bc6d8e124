/*
 * Configuration for a Transform operation that holds a process id, a direction and a mutable list
 * of process-entry ratios, and is tagged with this namespace's Operation.Id.
 */
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Transform
{
	public class TransformConfiguration : ProcessOperationConfiguration
	{
		/// <summary>
		/// Callers can add to this list directly or through Add, and the converter and builder both
		/// read it in order.
		/// </summary>
		public IList<ProcessEntryRatioConfiguration> ProcessEntryRatios { get; } = new List<ProcessEntryRatioConfiguration>();

		public TransformConfiguration(ModelId modelId, ProcessId processId, SpecificationDirection direction) : base(modelId, processId, Operation.Id, direction)
		{
		}

		/// <summary>
		/// Duplicate processes and ratios that are zero or negative are accepted as they are.
		/// </summary>
		public void Add(ProcessId processId, EntryId entryId, double ratio)
		{
			ProcessEntryRatios.Add(new ProcessEntryRatioConfiguration(processId, entryId, ratio));
		}
	}
}
