/*
 * Serializable item that pairs a process, an entry and a ratio and is stored in a Transform
 * operation; its two ids can be remapped through an id mapping.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Transform
{
    [DataContract(Namespace = "")]
    [Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
	public class ProcessEntryRatio : IIdRelocatable
    {
        public ProcessEntryRatio(ProcessId processId, EntryId entryId, double ratio)
        {
            ProcessId = processId;
            EntryId = entryId;
            Ratio = ratio;
        }

        [DataMember(Name = "ProcessId")]
        public ProcessId ProcessId { get; private set; }

        [DataMember(Name = "EntryId")]
        public EntryId EntryId { get; private set; }

        /// <summary>
        /// The ratio is kept as given, and the Transform converter divides it by the sum of all
        /// ratios.
        /// </summary>
        [DataMember(Name = "Ratio")]
        public double Ratio { get; private set; }

        /// <summary>
        /// Replaces each id only when its Guid is a key of idMapping and never changes Ratio. For
        /// example, a mapping that contains only the process Guid swaps ProcessId and keeps
        /// EntryId.
        /// </summary>
        public void RelocateToMappedId(IDictionary<System.Guid, System.Guid> idMapping)
        {
	        System.Guid mappedGuid;
	        if (idMapping.TryGetValue(ProcessId.Guid, out mappedGuid))
	        {
		        ProcessId = new ProcessId(mappedGuid);
	        }

	        if (idMapping.TryGetValue(EntryId.Guid, out mappedGuid))
	        {
		        EntryId = new EntryId(mappedGuid);
	        }
		}
	}
}
