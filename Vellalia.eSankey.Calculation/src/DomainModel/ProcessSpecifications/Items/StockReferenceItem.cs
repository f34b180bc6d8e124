/*
 * A specification item that refers only to an entry. It always passes 0 as the value to its base
 * class.
 */
using System.Runtime.Serialization;

using Vellalia.eSankey.Calculation.DomainModel.Entries;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items
{
    [DataContract(Namespace = "")]
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
	public class StockReferenceItem : SpecificationItem
	{
		public StockReferenceItem(string id, EntryId anEntryId) : base(id, 0)
		{
			EntryId = anEntryId;
		}

	    [DataMember(Name = "EntryId")]
	    public EntryId EntryId { get; private set; }
    }
}
