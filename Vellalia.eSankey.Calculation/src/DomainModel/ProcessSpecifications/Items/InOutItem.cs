/*
 * Describes one input or output flow of a process specification. It holds an entry id and an
 * amount with unit, optional properties and components, a cell type with expression, an alias and
 * an arrow id for its link group. RelocateToMappedId can rewrite its arrow and entry ids through a
 * GUID-to-GUID mapping. Properties and components are stored as given and may be null; the
 * master-data scan checks for that before iterating them.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Entries;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items
{
	[DataContract(Namespace = "")]
	[Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
	public class InOutItem : SpecificationItem, IIdRelocatable
	{
		/// <summary>
		/// A NaN amount is stored as 0.0 before it reaches the base class, so Value is never NaN
		/// here. For example, double.NaN becomes 0.0, while 2.5 stays 2.5.
		/// </summary>
		public InOutItem(string id, EntryId entryId, double value, string unit, PropertyItem[] properties, string alias, ComponentItem[] components, bool materialLoss, 
				InOutCellType cellType, string cellExpression, ArrowId linkGroupId) : base(id, double.IsNaN(value) ? 0.0 : value)
		{
			EntryId = entryId;
			Unit = unit;
			Properties = properties;
			Components = components;
			MaterialLoss = materialLoss;
			CellType = cellType;
			CellExpression = cellExpression;
			LinkGroupId = linkGroupId;
			Alias = alias;
		}

        [DataMember(Name = "EntryId")]
        public EntryId EntryId { get; private set; }

        [DataMember(Name = "Unit")]
        public string Unit { get; private set; }

        [DataMember(Name = "Properties")]
        public PropertyItem[] Properties { get; private set; }

        [DataMember(Name = "Components")]
        public ComponentItem[] Components { get; private set; }

        [DataMember(Name = "Alias")]
        public string Alias { get; private set; }

	    [DataMember(Name = "MaterialLoss")] 
        public bool MaterialLoss { get; private set; }

	    [DataMember(Name = "CellType")] 
	    public InOutCellType CellType { get; private set; }

	    [DataMember(Name = "CellExpression")]
	    public string CellExpression { get; private set; }

        [DataMember(Name = "LinkGroupId")]
        public ArrowId LinkGroupId { get; private set; }

		#region Implementation of IIdRelocatable

		/// <summary>
		/// Each id is replaced only when its GUID is a key in the mapping; any id without a mapping
		/// keeps its current value. A replaced id is a new ArrowId or EntryId built from the mapped
		/// GUID, not a change to the old object. The link group is remapped before the entry, but
		/// the two lookups are independent.
		/// </summary>
		public void RelocateToMappedId(IDictionary<System.Guid, System.Guid> idMapping)
		{
			System.Guid toGuid;
			if (idMapping.TryGetValue(LinkGroupId.Guid, out toGuid))
			{
				LinkGroupId = new ArrowId(toGuid);
			}
            if (idMapping.TryGetValue(EntryId.Guid, out toGuid))
            {
                EntryId = new EntryId(toGuid);
            }
        }

		#endregion
	}
}
