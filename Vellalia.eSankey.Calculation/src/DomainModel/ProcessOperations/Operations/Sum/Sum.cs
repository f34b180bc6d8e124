/*
 * Serializable record of a sum on a process. It also stores the entry that the summed arrow is
 * bound to.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Sum
{
    [DataContract(Namespace = "")]
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Sum : ProcessOperation
    {
        [DataMember(Name = "EntryId")]
        public EntryId EntryId { get; private set; }

        public Sum(ProcessId processId, EntryId entryId, SpecificationDirection direction)
            : base(Operation.Id, processId, direction)
        {
            // A null entry is rejected at construction, so RelocateToMappedId can read
            // EntryId.Guid directly.
            if (entryId == null)
            {
                throw new ArgumentNullException("entryId");
            }
            EntryId = entryId;
        }

        /// <summary>
        /// After the base remap, the entry id is replaced only when its Guid is in the mapping.
        /// </summary>
        public override void RelocateToMappedId(IDictionary<Guid, Guid> idMapping)
        {
            base.RelocateToMappedId(idMapping);
            if (idMapping.TryGetValue(EntryId.Guid, out var entryGuid))
            {
                EntryId = new EntryId(entryGuid);
            }
        }
    }
}
