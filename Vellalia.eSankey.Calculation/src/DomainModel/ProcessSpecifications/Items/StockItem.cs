/*
 * A specification item holding a numeric value that is linked to an entry and to an inflow id and
 * an outflow id. All three are set once at construction.
 */
using System;
using System.Runtime.Serialization;

using Vellalia.eSankey.Calculation.DomainModel.Entries;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items
{
    [DataContract(Namespace = "")]
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
	public class StockItem : SpecificationItem
	{
		public StockItem(string id, EntryId entryId, string inflowId, string outflowId, Double value) : base(id, value)
		{
			this.EntryId = entryId;
			this.InflowId = inflowId;
			this.OutflowId = outflowId;
		}

	    [DataMember(Name = "EntryId")]
	    public EntryId EntryId { get; private set; }

	    /// <summary>
	    /// The serialized names are InFlowId and OutFlowId, which are cased differently from the
	    /// property names. Stored data uses the serialized names.
	    /// </summary>
	    [DataMember(Name = "InFlowId")]
	    public string InflowId { get; private set; }

	    [DataMember(Name = "OutFlowId")]
	    public string OutflowId { get; private set; }
    }
}
