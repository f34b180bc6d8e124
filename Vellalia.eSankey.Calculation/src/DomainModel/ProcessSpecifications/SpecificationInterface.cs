/*
 * Holds settings applied to a specification: arrows and process places assigned to item ids,
 * parameter values and initial stock values by id, the allocation rule with its property, a
 * logging flag and three arrow ids. The two allocation methods keep the rule and property id
 * paired, so a property id accompanies only the Property rule; the public setters do not enforce
 * this. RelocateToMappedId rewrites the arrow and process ids held in the two item dictionaries
 * through a GUID mapping.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.DomainModel.Properties;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
    [DataContract(Namespace = "")]
    [Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
    public class SpecificationInterface : ISpecificationInterface, IIdRelocatable
    {
        [DataMember(Name = "ItemArrows")]
        public Dictionary<string, ArrowId> ItemArrows { get; private set; }
        [DataMember(Name = "ItemPlaces")]
        public Dictionary<string, ProcessId> ItemPlaces { get; private set; }

        [DataMember(Name = "ParameterValues")]
        public Dictionary<string, double> ParameterValues { get; private set; }

        [DataMember(Name = "InitialStockValues")]
        public Dictionary<string, double> InitialStockValues { get; private set; }

        [DataMember(Name = "AllocationMethod")]
        public AllocationRule AllocationMethod { get; set; }

        [DataMember(Name = "AllocationPropertyId")]
        public PropertyId AllocationPropertyId { get; set; }

        [DataMember(Name = "LogDetails")]
        public bool LogDetails { get; set; }
        [DataMember(Name = "HiddenInputLink")]
        public ArrowId HiddenInputLink { get; set; }
        [DataMember(Name = "HiddenOutputLink")]
        public ArrowId HiddenOutputLink { get; set; }

        [DataMember(Name = "AllArrows")]
        public ArrowId AllArrows { get; set; }

		/// <summary>
		/// Each new instance gets three fresh GUID arrow ids and an undefined allocation rule with
		/// no property.
		/// </summary>
		public SpecificationInterface()
		{
			ItemArrows = new Dictionary<string, ArrowId> {};
			ItemPlaces = new Dictionary<string, ProcessId> {};
			ParameterValues = new Dictionary<string, double> {};
			InitialStockValues = new Dictionary<string, double> {};

			AllocationMethod = AllocationRule.Undefined;
			AllocationPropertyId = null;
			LogDetails = false;
            HiddenInputLink = new ArrowId(System.Guid.NewGuid());
            HiddenOutputLink = new ArrowId(System.Guid.NewGuid());
            AllArrows = new ArrowId(System.Guid.NewGuid());
        }

		public void EnableLogDetails(bool value)
		{
			LogDetails = value;
		}

		/// <summary>
		/// Throws ArgumentNullException for a null id before changing any state, so this call never
		/// leaves the rule at Property without an id.
		/// </summary>
		public void SetPropertyAllocationMethod(PropertyId propertyId)
		{
			if (propertyId == null) throw new System.ArgumentNullException("propertyId");
			
			AllocationMethod = AllocationRule.Property;
			AllocationPropertyId = propertyId;
		}

		/// <summary>
		/// Throws ArgumentException for Property and clears the property id for any other rule,
		/// Undefined included. For example, switching from Property to Physical drops the stored
		/// id.
		/// </summary>
		public void SetNonPropertyAllocationMethod(AllocationRule allocationRule)
		{
			if (allocationRule == AllocationRule.Property) throw new System.ArgumentException("To set allocation method to 'Property' use method SetPropertyAllocationMethod with a valid property id.", "allocationRule");
			
			AllocationMethod = allocationRule;
			AllocationPropertyId = null;
		}
		#region Implementation of IIdRelocatable

		/// <summary>
		/// Only the values of ItemArrows and ItemPlaces are remapped; keys, the parameter and stock
		/// values and the three standalone arrow ids stay as they are. Each ElementAt call starts a
		/// fresh enumeration, and overwriting a value under an existing key adds no entry, so the
		/// count stays fixed while the loop walks by index. Each ElementAt is linear, so the whole
		/// pass is quadratic in the dictionary size.
		/// </summary>
		public void RelocateToMappedId(IDictionary<System.Guid, System.Guid> idMapping)
		{
			for (int i = 0; i < ItemArrows.Count; i++)
			{
				var pair = ItemArrows.ElementAt(i);
				System.Guid toGuid;
				if (idMapping.TryGetValue(pair.Value.Guid, out toGuid))
				{
                    ItemArrows[pair.Key] = new ArrowId(toGuid);
				}
			}

			for (int i = 0; i < ItemPlaces.Count; i++)
			{
				var pair = ItemPlaces.ElementAt(i);
				System.Guid toGuid;
				if (idMapping.TryGetValue(pair.Value.Guid, out toGuid))
				{
					ItemPlaces[pair.Key] = new ProcessId(toGuid);
				}
			}
        }
		#endregion
	}
}
