/*
 * Strongly typed identifier for entries, wrapping a Guid through AggregateId and serialized as a
 * data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Vellalia.eSankey.Calculation.DomainModel.Entries
{
	[DataContract(Namespace = "")]
	[System.Reflection.Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
	public class EntryId: AggregateId
	{
		public EntryId(Guid id): base(id)
		{}
	}
}
