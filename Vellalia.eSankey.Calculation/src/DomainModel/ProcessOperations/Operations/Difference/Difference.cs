/*
 * Difference operation that stores the entry and the connected process the difference is taken
 * against, in addition to a process id and a direction; both values are required and both can be
 * remapped.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Difference
{
	[DataContract(Namespace = "")]
	[Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
	public class Difference : ProcessOperation
    {
		public Difference(ProcessId processId, EntryId entryId, ProcessId connectedProcessId, SpecificationDirection direction) : base(Operation.Id, processId, direction)
		{
			// Null values are rejected here because DifferenceConfiguration stores them without
			// checking.
			if (entryId == null) throw new System.ArgumentNullException("entryId");
			if (connectedProcessId == null) throw new System.ArgumentNullException("connectedProcessId");

			EntryId = entryId;
			ConnectedProcessId = connectedProcessId;
		}

		[DataMember(Name = "EntryId")] 
		public EntryId EntryId { get; private set; }
		[DataMember(Name = "ConnectedProcessId")]
		public ProcessId ConnectedProcessId { get; private set; }

		/// <summary>
		/// Calls the base first to remap the shared ids. It then replaces ConnectedProcessId and
		/// EntryId only when their Guid is a key in idMapping and keeps any id that is not mapped.
		/// For example, a mapping of A to B turns a connected process A into B and leaves the entry
		/// unchanged.
		/// </summary>
		public override void RelocateToMappedId(IDictionary<System.Guid, System.Guid> idMapping)
		{
			base.RelocateToMappedId(idMapping);

			System.Guid mappedGuid;
			if (idMapping.TryGetValue(ConnectedProcessId.Guid, out mappedGuid))
			{
				ConnectedProcessId = new ProcessId(mappedGuid);
			}

			if (idMapping.TryGetValue(EntryId.Guid, out mappedGuid))
			{
				EntryId = new EntryId(mappedGuid);
			}
		}
	}
}
