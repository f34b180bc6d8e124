/*
 * Stores a process specification as dictionaries keyed by item id: inputs, outputs, parameters,
 * external effects, stocks, stock references and allocations, plus default allocation settings and
 * a function text. The indexer searches the item dictionaries in a fixed order. The Add overloads
 * use it to refuse any id already present in one of them, while allocations keep a separate id
 * space. Entry resolves an item's entry id against an entry collection. GetMasterDataReferences
 * walks the items to collect the distinct non-generic entry ids and property ids they refer to.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items;
using Vellalia.eSankey.Calculation.DomainModel.Properties;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
	[DataContract(Namespace = "")]
	[Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
	public class RelocatableSpecification : ISpecificationDataSet
	{
		/// <summary>
		/// Besides the constructor, the properties below create these two dictionaries on first
		/// access. The data contract serializer does not run the constructor, so a deserialized
		/// instance whose data lacks them still yields empty dictionaries.
		/// </summary>
		[DataMember(Name = "StockReferences")] private Dictionary<string, StockReferenceItem> stockReferences;
		[DataMember(Name = "Stocks")] private Dictionary<string, StockItem> stocks;

		[DataMember(Name = "Inputs")]
		public Dictionary<string, InOutItem> Inputs { get; private set; }

		[DataMember(Name = "Outputs")]
		public Dictionary<string, InOutItem> Outputs { get; private set; }

		[DataMember(Name = "Parameters")]
		public Dictionary<string, ParameterItem> Parameters { get; private set; }

		[DataMember(Name = "ExternalEffects")]
		public Dictionary<string, ExternalEffectItem> ExternalEffects { get; private set; }

		public Dictionary<string, StockReferenceItem> StockReferences
		{
			get
			{
				if (stockReferences == null) stockReferences = new Dictionary<string, StockReferenceItem>();
				return stockReferences;
			}
		}

		public Dictionary<string, StockItem> Stocks
		{
			get
			{
				if (stocks == null) stocks = new Dictionary<string, StockItem>();
				return stocks;
			}
		}

		/// <summary>
		/// Unlike the other item dictionaries, Allocations has a public setter. Its keys are never
		/// consulted by the indexer or ExistsID.
		/// </summary>
		[DataMember(Name = "Allocations")]
		public Dictionary<string, AllocationItem> Allocations { get; set; }

		[DataMember(Name = "DefaultAllocationMethod")]
		public AllocationRule DefaultAllocationMethod { get; set; }

		[DataMember(Name = "DefaultAllocationPropertyId")]
		public PropertyId DefaultAllocationPropertyId { get; set; }

		[DataMember(Name = "ProcessSpecificationType")]
		public ProcessSpecificationType ProcessSpecificationType { get; set; }

		[DataMember(Name = "CheckProcessForCalculation")]
		public bool CheckProcessForCalculation { get; set; }

		public string Functions
		{
			get { return functions; }
			set { functions = value; }
		}

		/// <summary>
		/// The text is serialized through this field rather than through the Functions property,
		/// and it starts as the empty string.
		/// </summary>
		[DataMember(Name = "Functions")]
		private string functions = string.Empty;

		public RelocatableSpecification()
		{
			Inputs = new Dictionary<string, InOutItem>();
			Outputs = new Dictionary<string, InOutItem>();
			Parameters = new Dictionary<string, ParameterItem>();
			Allocations = new Dictionary<string, AllocationItem>();
			ExternalEffects = new Dictionary<string, ExternalEffectItem>();
			stockReferences = new Dictionary<string, StockReferenceItem> { };
			stocks = new Dictionary<string, StockItem> { };
			Functions = string.Empty;

			// Physical is a non-property rule, so no default allocation property id is set.
			DefaultAllocationMethod = AllocationRule.Physical;
			DefaultAllocationPropertyId = null;
			ProcessSpecificationType = ProcessSpecificationType.Unknown;
			CheckProcessForCalculation = false;
		}


		/// <summary>
		/// Searches inputs, outputs, parameters, stocks, external effects and stock references in
		/// that order and returns the first match, or null when the id is in none of them.
		/// Allocations are not searched. Because the Add overloads reject ids found here, an id
		/// added through them sits in at most one collection. A null id throws
		/// ArgumentNullException from the first ContainsKey.
		/// </summary>
		public SpecificationItem this[string id]
		{
			get
			{
				SpecificationItem item = null;
				if (Inputs.ContainsKey(id))
				{
					item = Inputs[id];
				}
				else if (Outputs.ContainsKey(id))
				{
					item = Outputs[id];
				}
				else if (Parameters.ContainsKey(id))
				{
					item = Parameters[id];
				}
				else if (Stocks.ContainsKey(id))
				{
					item = Stocks[id];
				}
				else if (ExternalEffects.ContainsKey(id))
				{
					item = ExternalEffects[id];
				}
				else if (StockReferences.ContainsKey(id))
				{
					item = StockReferences[id];
				}
				return item;
			}
		}

		/// <summary>
		/// Finds the item, then takes its entry id from whichever type carries one: input or
		/// output, external effect, stock reference or stock. Parameters have no entry, so they
		/// yield null, as do unknown ids and items whose entry id is null.
		/// </summary>
		public IEntry Entry(IEntryCollection entries, string specificationItemId)
		{
			IEntryCollection reloadedEntries = new GenericEntryCollection();
			IEntry myEntry = null;
			SpecificationItem item = this[specificationItemId];
			if (item != null)
			{
				EntryId entryId = null;
				if (item is InOutItem) entryId = (item as InOutItem).EntryId;
				else if (item is ExternalEffectItem) entryId = (item as ExternalEffectItem).EntryId;
				else if (item is StockReferenceItem) entryId = (item as StockReferenceItem).EntryId;
				else if (item is StockItem) entryId = (item as StockItem).EntryId;

				if (entryId != null)
				{
					// Looks in the newly created GenericEntryCollection first and falls back to
					// the supplied entries when that lookup returns null.
					myEntry = reloadedEntries[entryId] ?? entries[entryId];
				}
			}
			return myEntry;
		}

		/// <summary>
		/// Adds to Inputs or Outputs only when the id is unused across all item collections. It
		/// returns false, leaving the specification unchanged, for a duplicate id or for a side
		/// other than Input or Output.
		/// </summary>
		public bool Add(InOutItem anInOutItem, SpecificationSides side)
		{
			bool res = false;
			if (this[anInOutItem.Id] == null)
			{
				if (side == SpecificationSides.Input)
				{
					Inputs.Add(anInOutItem.Id, anInOutItem);
					res = true;
				}
				else if (side == SpecificationSides.Output)
				{
					Outputs.Add(anInOutItem.Id, anInOutItem);
					res = true;
				}
			}
			return res;
		}

		/// <summary>
		/// Uses the same cross-collection check, so a parameter cannot share an id with an input,
		/// output, stock, external effect or stock reference.
		/// </summary>
		public bool Add(ParameterItem aParameterItem)
		{
			bool res = false;
			if (this[aParameterItem.Id] == null)
			{
				Parameters.Add(aParameterItem.Id, aParameterItem);
				res = true;
			}
			return res;
		}

		/// <summary>
		/// Succeeds only when the id appears in none of the item collections the indexer searches.
		/// </summary>
		public bool Add(StockReferenceItem aStockReferenceItem)
		{
			bool res = false;
			if (this[aStockReferenceItem.Id] == null)
			{
				StockReferences.Add(aStockReferenceItem.Id, aStockReferenceItem);
				res = true;
			}
			return res;
		}

		/// <summary>
		/// The check covers the stock's own id, not its inflow or outflow ids.
		/// </summary>
		public bool Add(StockItem aStockItem)
		{
			bool res = false;
			if (this[aStockItem.Id] == null)
			{
				Stocks.Add(aStockItem.Id, aStockItem);
				res = true;
			}
			return res;
		}

		/// <summary>
		/// Allocation ids are checked only against existing allocation keys. An allocation may
		/// therefore reuse an input or parameter id.
		/// </summary>
		public bool Add(AllocationItem item)
		{
			var res = false;
			if (!Allocations.ContainsKey(item.Id))
			{
				Allocations.Add(item.Id, item);
				res = true;
			}
			return res;
		}
		/// <summary>
		/// Returns null when no allocation has the id, because TryGetValue leaves the out value at
		/// its default.
		/// </summary>
		public AllocationItem FindAllocationItem(string id)
		{
			AllocationItem result;
			Allocations.TryGetValue(id, out result);
			return result;
		}

		/// <summary>
		/// Reports whether any item other than the one whose id is ignoreItemId already uses id.
		/// For example, with a single input "A", ExistsID("A","A") is false and ExistsID("A","B")
		/// is true. It compares item Id values rather than dictionary keys, and allocations are not
		/// checked.
		/// </summary>
		public bool ExistsID(string id, string ignoreItemId)
		{
			foreach (var inputItem in Inputs.Values)
			{
				if (inputItem.Id != ignoreItemId && id == inputItem.Id) return true;
			}

			foreach (var outputItem in Outputs.Values)
			{
				if (outputItem.Id != ignoreItemId && id == outputItem.Id) return true;
			}

			foreach (var parameterItem in Parameters.Values)
			{
				if (parameterItem.Id != ignoreItemId && id == parameterItem.Id) return true;
			}

			foreach (var externalEffectItem in ExternalEffects.Values)
			{
				if (externalEffectItem.Id != ignoreItemId && id == externalEffectItem.Id) return true;
			}

			foreach (var stockReferenceItem in StockReferences.Values)
			{
				if (stockReferenceItem.Id != ignoreItemId && id == stockReferenceItem.Id) return true;
			}

			// For stocks, only the inflow and outflow ids are compared with id, and the stock's
			// own Id is used only to skip the ignored item.
			foreach (var stockItem in Stocks.Values)
			{
				if (stockItem.Id != ignoreItemId)
				{
					if (id == stockItem.InflowId) return true;
					if (id == stockItem.OutflowId) return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Gathers the references into a new MasterDataReferences, with no duplicates. Inputs,
		/// outputs and external effects add their entry when it exists and is not generic. Stock
		/// references and stocks add their entry only when it also is not read-only.
		/// </summary>
		public MasterDataReferences GetMasterDataReferences(IEntryCollection entries, PropertyCollection properties)
		{
			MasterDataReferences masterDataReferences = new MasterDataReferences();
			GetInOutMasterDataReferences(entries, properties, Inputs, masterDataReferences);
			GetInOutMasterDataReferences(entries, properties, Outputs, masterDataReferences);

			foreach (var pair in this.ExternalEffects)
			{
				ExternalEffectItem externalEffectItem = pair.Value;
				var entry = entries[externalEffectItem.EntryId];
				if (entry != null && !(entry is IGenericEntry))
				{
					AddMasterDataEntry(entry.Id, masterDataReferences);
				}
			}

			foreach (var pair in this.StockReferences)
			{
				StockReferenceItem stockReferenceItem = pair.Value;
				var entry = entries[stockReferenceItem.EntryId];
				if (entry != null && !(entry is IGenericEntry) && !entry.ReadOnly)
				{
					AddMasterDataEntry(entry.Id, masterDataReferences);
				}
			}

			foreach (var pair in this.Stocks)
			{
				StockItem stockItem = pair.Value;
				var entry = entries[stockItem.EntryId];
				if (entry != null && !(entry is IGenericEntry) && !entry.ReadOnly)
				{
					AddMasterDataEntry(entry.Id, masterDataReferences);
				}
			}

			// The default allocation property is added only when it resolves and is not read-only.
			// Input and output properties skip that read-only test.
			if (DefaultAllocationPropertyId != null)
			{
				var property = properties[DefaultAllocationPropertyId];
				if (property != null && !property.ReadOnly)
				{
					AddMasterDataProperty(property.Id, masterDataReferences);
				}
			}

			return masterDataReferences;
		}

		/// <summary>
		/// An item's components and properties are visited only when the item's own entry exists
		/// and is not generic, so an item with a missing entry adds nothing at all.
		/// </summary>
		private void GetInOutMasterDataReferences(IEntryCollection entries, PropertyCollection properties, Dictionary<string, InOutItem> items, MasterDataReferences mdr)
		{
			foreach (var pair in items)
			{
				InOutItem inOutItem = pair.Value;
				var entry = entries[inOutItem.EntryId];
				if (entry != null && !(entry is IGenericEntry))
				{
					AddMasterDataEntry(entry.Id, mdr);
					if (inOutItem.Components != null)
					{
						foreach (ComponentItem componentItem in inOutItem.Components)
						{
							var e = entries[componentItem.Id];
							if (e != null && !(e is IGenericEntry))
							{
								AddMasterDataEntry(e.Id, mdr);
							}
						}
					}
					if (inOutItem.Properties != null)
					{
						foreach (PropertyItem propertyItem in inOutItem.Properties)
						{
							var p = properties[propertyItem.Id];
							if (p != null)
							{
								AddMasterDataProperty(p.Id, mdr);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks Contains before adding, so two inputs on the same entry record its id once. Each
		/// check scans the list.
		/// </summary>
		private void AddMasterDataEntry(EntryId entryId, MasterDataReferences mdr)
		{
			if (!mdr.Entries.Contains(entryId)) mdr.Entries.Add(entryId);
		}

		/// <summary>
		/// Keeps each property id at most once, in the same way as entries.
		/// </summary>
		private void AddMasterDataProperty(PropertyId propertyId, MasterDataReferences mdr)
		{
			if (!mdr.Properties.Contains(propertyId)) mdr.Properties.Add(propertyId);
		}

		/// <summary>
		/// Returns true as soon as one allocation has the avoided-burden type, and false for an
		/// empty collection.
		/// </summary>
		public bool ContainsAvoidedBurden()
		{
			bool bContains = false;
			foreach (var pair in this.Allocations)
			{
				AllocationItem item = pair.Value;
				if (item.AllocationType == AllocationType.Avoided_Burden)
				{
					bContains = true;
					break;
				}
			}
			return bContains;
		}

	}
}
