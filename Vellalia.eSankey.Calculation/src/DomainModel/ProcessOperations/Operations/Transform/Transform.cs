/*
 * Transform operation that keeps an ordered list of process, entry and ratio items. The builder
 * fills the list through AddProcessEntryRatio, and GetRatios exposes it as read-only.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.Serialization;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Transform
{
	[DataContract(Namespace = "")]
	[Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
	public class Transform : ProcessOperation
	{
		/// <summary>
		/// The list is private but serialized under the name ProcessEntryRatios, and items keep the
		/// order in which they were added.
		/// </summary>
		[DataMember(Name = "ProcessEntryRatios")] private List<ProcessEntryRatio> ProcessEntryRatios { get; set; } = new List<ProcessEntryRatio>();

		public Transform(ProcessId processId, SpecificationDirection direction) : base(Operation.Id, processId, direction)
		{
		}

		public void AddProcessEntryRatio(ProcessId processId, EntryId entryId, double ratio)
		{
			ProcessEntryRatios.Add(new ProcessEntryRatio(processId, entryId, ratio));
		}

		public IEnumerable<ProcessEntryRatio> GetRatios()
		{
			// The wrapper blocks adding or removing through the result but still shows later
			// AddProcessEntryRatio calls, because it wraps the same list.
			return new ReadOnlyCollection<ProcessEntryRatio>(ProcessEntryRatios);
		}

        public override void RelocateToMappedId(IDictionary<System.Guid, System.Guid> idMapping)
        {
            // The base ids are remapped first, and then each ratio item is remapped in place.
            base.RelocateToMappedId(idMapping);
            foreach (var processEntryRatio in ProcessEntryRatios)
            {
	            processEntryRatio.RelocateToMappedId(idMapping);
            }
        }
    }
}
