/*
 * Provides a fixed catalogue of generic entries that every instance shares through static tables.
 * The first constructor call builds the catalogue once. It fills a dictionary by id and a
 * two-level sorted list by group and name, and finally copies a flat array used for positional
 * access and name search. Instances hold no state of their own, and every member reads the shared
 * tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace Vellalia.eSankey.Calculation.DomainModel.Entries
{
    public class GenericEntryCollection : IEntryCollection
    {
	    /// <summary>
	    /// These are fixed rather than generated, so each generic entry gets the same Guid every
	    /// time the catalogue is built.
	    /// </summary>
	    public static readonly Guid GenericAllFlowsGuid = Guid.Parse ("891F620F-7167-4E66-9441-A83DC3DAD53A"); // "All Flows"
		public static readonly Guid GenericAllInputFlowsGuid = Guid.Parse ("E3E8CA38-5634-45AA-8B90-B4FD39A93493"); // "All Input Flows"
		public static readonly Guid GenericAllOutputFlowsGuid = Guid.Parse ("9FA38741-6CA8-4375-BA9A-0C11F9E51036"); // "All Output Flows"

		public static readonly Guid GenericFreightGuid = Guid.Parse ("4D5ED012-DDA8-43E5-9FBE-4702C2010345"); // "Freight"
		public static readonly Guid GenericLoadGuid = Guid.Parse ("DE4E5BCF-3DC1-40ED-812F-2F7FECB3CDC5"); // "Load"

		public static readonly Guid GenericAuxiliaryMeansGuid = Guid.Parse ("CF075312-8A71-400E-AF75-2D405793ED50"); // "Auxiliary Means"
		public static readonly Guid GenericAidsAndAppliancesGuid = Guid.Parse ("F0E93109-A196-4374-8907-8469D7D8515D"); // "Aids and Appliances"

		public static readonly Guid GenericExpendituresGuid = Guid.Parse ("83EBE7F7-35CC-4F85-AF48-E8A47D8D09C4"); // "Expenditures"
		public static readonly Guid GenericFeesGuid = Guid.Parse ("1F0634E7-A633-431C-A43E-DB25819128E1"); // "Fees"
		public static readonly Guid GenericReturnsGuid = Guid.Parse ("C2ED4ED5-46EC-47DF-9579-39A348B7AFB5"); // "Returns"
		public static readonly Guid GenericCashGuid = Guid.Parse ("261F2E37-FF1F-4034-8EB7-B3DAF042D86B"); // "Cash"

		public static readonly Guid GenericCommodityGuid = Guid.Parse ("1ECB572D-E500-4B9D-A12A-EBBEA80627EF"); // "Commodity"

		public static readonly Guid GenericResourcesGuid = Guid.Parse ("723C5FE6-464F-4730-85EC-91BB6C05F794"); // "Resources"
		public static readonly Guid GenericRawMaterialsGuid = Guid.Parse ("64EA51F8-37B7-4221-9739-E484119F2B16"); // "Raw Materials"
		public static readonly Guid GenericOreGuid = Guid.Parse ("EB818669-0332-4F54-9FF3-A55107C9C16C"); // "Ore"
		public static readonly Guid GenericIntermediateProductsGuid = Guid.Parse ("C072F65A-9931-47DB-A4F8-037B1DA6851E"); // "Intermediate Products"
		public static readonly Guid GenericFeedstockGuid = Guid.Parse ("101D0A0E-A7F1-4B7C-A48B-ADE90FB3A7C2"); // "Feedstock"

		public static readonly Guid GenericScrapGuid = Guid.Parse ("252E7E0F-A2B3-447D-9849-44E2E69AE620"); // "Scrap"
		public static readonly Guid GenericPurgeGuid = Guid.Parse ("6DB67E11-2BA5-4F32-A102-C95172437F75"); // "Purge"
		public static readonly Guid GenericWasteGuid = Guid.Parse ("D8A2732B-1C77-4CA3-92D3-319348D14ECB"); // "Waste"

		public static readonly Guid GenericAssetsGuid = Guid.Parse ("2734970E-864E-4958-AA3F-A2D5EE7AB79D"); // "Assets"

		public static readonly Guid GenericEnergyGuid = Guid.Parse ("5FCD5DE4-BB7F-4BC5-ADB6-8ADFE6DABDC6"); // "Energy"
		public static readonly Guid GenericEmissionsGuid = Guid.Parse ("BEE826AD-804D-4627-B414-BB744D3C460D"); // "Emissions"

		public static readonly Guid GenericControlParametersGuid = Guid.Parse ("0B08D8DA-6C2C-4E21-86E3-3F6BC5C988E9"); // "Control Parameters"

		public static readonly Guid GenericComponentsGuid = Guid.Parse ("D08F74C0-66B1-4014-B217-EAE1BF295A66"); // "Components"
		public static readonly Guid GenericFractionGuid = Guid.Parse ("08F6C521-595A-44E3-BBF4-B2A7C5DC9ECB"); // "Fraction"
		public static readonly Guid GenericShareGuid = Guid.Parse ("79DC024E-B431-4D5F-BEB1-90B2AB3D21B0"); // "Share"
		public static readonly Guid GenericBuildingBlocksGuid = Guid.Parse ("6E93DA71-D972-4595-8B53-3604158CEE02"); // "Building Blocks"

		public static readonly Guid GenericServiceGuid = Guid.Parse ("77D32F92-F0CD-40FE-9612-38991C3F90C4"); // "Service"
		public static readonly Guid GenericMaintenanceGuid = Guid.Parse ("7DACBF3F-1B50-451A-A2DA-6BFFE746A64C"); // "Maintenance"

		public static readonly Guid GenericCostsGuid = Guid.Parse ("6155459D-0430-4CA3-A17C-D8B442211F46"); // "Costs"

		public static readonly Guid GenericInformationGuid = Guid.Parse ("C3CB1E24-863A-4C05-802C-879B3C917579"); // "Information"
	    public static readonly Guid GenericDataGuid = Guid.Parse ("2298F831-1198-4F5F-82A9-A13DB43A7DD2"); // "Data"

		public static readonly Guid GenericReferenceFiguresGuid = Guid.Parse ("30300682-E454-4FD9-B2E1-C2E1BF5E7E8F"); // "Reference Figures"

		public static readonly Guid GenericAdditivesGuid = Guid.Parse ("5C16DB93-A4B4-4D83-8B65-AF676D3D2C76"); // "Additives"

			
		public static readonly Guid GenericProductsGuid = Guid.Parse ("C7D2074C-D691-4373-916C-9BF400BAABCA"); // "Products"
		public static readonly Guid GenericGoodsGuid = Guid.Parse ("BFC8F85B-0769-43EC-B799-10814A279863"); // "Goods"
		public static readonly Guid GenericGoodsAndServicesGuid = Guid.Parse ("E5E059B6-6AF1-474D-AB54-589645CA61C7"); // "Goods and Services"

		
		public static readonly Guid GenericUndesiredOutputGuid = Guid.Parse ("C52E12AC-5FCB-4473-8A97-A2A5738FD68C"); // "Undesired Output"
		public static readonly Guid GenericGarbageGuid = Guid.Parse ("123D1A0F-D8B3-46FD-85DE-A18F02171373"); // "Garbage"
		public static readonly Guid GenericTrashGuid = Guid.Parse ("474002B2-DB11-4542-BA92-26A35904DD8B"); // "Trash"

		
		public static readonly Guid GenericDesiredOutputGuid = Guid.Parse ("B75AB10D-387F-42D5-8144-CD032D2E7612"); // "Desired Output"

        /// <summary>
        /// Lookup by id. It is null until CreateGenericEntries runs, and its being non-null is what
        /// marks the catalogue as built.
        /// </summary>
        private static Dictionary<EntryId, IGenericEntry> items;

        /// <summary>
        /// Snapshot of the dictionary values taken after all entries are added. Its order follows
        /// the dictionary's enumeration, and it is what integer indexes refer to.
        /// </summary>
        private static IGenericEntry[] itemArray;

        /// <summary>
        /// The outer key is the group name and the inner key is the entry name, and SortedList
        /// keeps both levels sorted. Entries created with an empty group, such as the three flow
        /// entries, all sit under the empty-string key.
        /// </summary>
        private static SortedList<string, SortedList<string, IGenericEntry>> groups;

        /// <summary>
        /// Adds the entry to both tables, creating the group list on first use. SortedList.Add
        /// throws on a repeated name within one group, while a repeated id replaces the earlier
        /// dictionary entry.
        /// </summary>
        private static void AddEntry(IGenericEntry entry)
        {
            SortedList<string, IGenericEntry> g;
            // Group names are used as given. The six-argument GenericEntry constructor trims them
            // but the three-argument one does not, so names that differ only in outer spaces would
            // form separate groups.
            if (!groups.ContainsKey(entry.Group))
            {
                g = new SortedList<string, IGenericEntry>();
                groups.Add(entry.Group, g);
            }
            else
            {
                g = groups[entry.Group];
            }
            // Keyed by the already trimmed Name, so names that differ only in outer spaces collide
            // here.
            g.Add(entry.Name, entry);

            // Uses indexer assignment rather than Add, so this step never throws on a repeated id.
            items[entry.Id] = entry;
        }

        private static void CreateGenericEntries()
        {
            // This guard makes the build run once; later constructor calls reuse the existing
            // tables.
            if (items != null)
                return;

            items = new Dictionary<EntryId, IGenericEntry>();
            groups = new SortedList<string, SortedList<string, IGenericEntry>>();

            // The three-argument form yields an entry for all types and all units. The
            // six-argument form pins unit, type and colour; for example, Freight is Good, measured
            // in kg and drawn dark green.
            AddEntry(new GenericEntry(GenericAllFlowsGuid, "All Flows", string.Empty));
			AddEntry(new GenericEntry(GenericAllInputFlowsGuid, "All Input Flows", string.Empty));
			AddEntry(new GenericEntry(GenericAllOutputFlowsGuid, "All Output Flows", string.Empty));

			AddEntry(new GenericEntry(GenericFreightGuid, "Freight", "Transport", "kg", EntryType.Good, Color.DarkGreen));
			AddEntry(new GenericEntry(GenericLoadGuid, "Load", "Transport", "kg", EntryType.Good, Color.DarkGreen));

			AddEntry(new GenericEntry(GenericAuxiliaryMeansGuid, "Auxiliary Means", "Auxiliary Means"));
			AddEntry(new GenericEntry(GenericAidsAndAppliancesGuid, "Aids and Appliances", "Auxiliary Means"));

			AddEntry(new GenericEntry(GenericExpendituresGuid, "Expenditures", "Accounting"));
			AddEntry(new GenericEntry(GenericFeesGuid, "Fees", "Accounting"));
			AddEntry(new GenericEntry(GenericReturnsGuid, "Returns", "Accounting"));
			AddEntry(new GenericEntry(GenericCashGuid, "Cash", "Accounting"));

			AddEntry(new GenericEntry(GenericCommodityGuid, "Commodity", "Resources"));

			// Resources appears both as a group and as an entry name inside it, and group keys and
			// name keys are looked up independently.
			AddEntry(new GenericEntry(GenericResourcesGuid, "Resources", "Resources"));
			AddEntry(new GenericEntry(GenericRawMaterialsGuid, "Raw Materials", "Resources", "kg", EntryType.Good, Color.DarkGreen));
			AddEntry(new GenericEntry(GenericOreGuid, "Ore", "Resources", "kg", EntryType.Good, Color.DarkGreen));
			AddEntry(new GenericEntry(GenericIntermediateProductsGuid, "Intermediate Products", "Resources", "kg", EntryType.Good, Color.DarkGreen));
			AddEntry(new GenericEntry(GenericFeedstockGuid, "Feedstock", "Resources", "kg", EntryType.Good, Color.DarkGreen));

			AddEntry(new GenericEntry(GenericScrapGuid, "Scrap", "Waste", "kg", EntryType.Bad, Color.DarkRed));
			AddEntry(new GenericEntry(GenericPurgeGuid, "Purge", "Waste", "kg", EntryType.Bad, Color.DarkRed));
			AddEntry(new GenericEntry(GenericWasteGuid, "Waste", "Waste", "kg", EntryType.Bad, Color.DarkRed));

			AddEntry(new GenericEntry(GenericAssetsGuid, "Assets", "Accounting"));

			// Energy is the only entry measured in MJ; every other non-empty unit in the catalogue
			// is kg.
			AddEntry(new GenericEntry(GenericEnergyGuid, "Energy", "Energy", "MJ", EntryType.Good, Color.Yellow));
			// Emissions joins the Waste group and, like the other Waste entries that have a unit,
			// is typed Bad.
			AddEntry(new GenericEntry(GenericEmissionsGuid, "Emissions", "Waste", "kg", EntryType.Bad, Color.DarkRed));

			AddEntry(new GenericEntry(GenericControlParametersGuid, "Control Parameters", "Control"));

			AddEntry(new GenericEntry(GenericComponentsGuid, "Components", "Components"));
			AddEntry(new GenericEntry(GenericFractionGuid, "Fraction", "Components"));
			AddEntry(new GenericEntry(GenericShareGuid, "Share", "Components"));
			AddEntry(new GenericEntry(GenericBuildingBlocksGuid, "Building Blocks", "Components"));

			AddEntry(new GenericEntry(GenericServiceGuid, "Service", "Service"));
			AddEntry(new GenericEntry(GenericMaintenanceGuid, "Maintenance", "Service"));

			AddEntry(new GenericEntry(GenericCostsGuid, "Costs", "Accounting"));

			AddEntry(new GenericEntry(GenericInformationGuid, "Information", "Information"));
			AddEntry(new GenericEntry(GenericDataGuid, "Data", "Information"));

			AddEntry(new GenericEntry(GenericReferenceFiguresGuid, "Reference Figures", "Control"));

			AddEntry(new GenericEntry(GenericAdditivesGuid, "Additives", "Auxiliary Means"));

			// An empty unit combined with a fixed type gives entries that are Good for any unit:
			// AllUnits is true but AllEntryTypes is false.
			AddEntry(new GenericEntry(GenericProductsGuid, "Products", "Products", string.Empty, EntryType.Good, Color.DarkGreen));
			AddEntry(new GenericEntry(GenericGoodsGuid, "Goods", "Products", string.Empty, EntryType.Good, Color.DarkGreen));
			AddEntry(new GenericEntry(GenericGoodsAndServicesGuid, "Goods and Services", "Products", string.Empty, EntryType.Good, Color.DarkGreen));

			AddEntry(new GenericEntry(GenericUndesiredOutputGuid, "Undesired Output", "Waste"));
			AddEntry(new GenericEntry(GenericGarbageGuid, "Garbage", "Waste"));
			AddEntry(new GenericEntry(GenericTrashGuid, "Trash", "Waste"));

			AddEntry(new GenericEntry(GenericDesiredOutputGuid, "Desired Output", "Products"));

			// This must stay last. The array is copied only once, so an entry added after this
			// line would be reachable by id and group but not by index, Count or Find.
			itemArray = items.Values.ToArray();
        }

        public int Count
        {
            // Counts every catalogue entry. Any existing instance guarantees the array has been
            // built.
            get { return itemArray.Length; }
        }

        /// <summary>
        /// Exposes the shared sorted lists themselves, so a change made through them is seen by
        /// every instance.
        /// </summary>
        public SortedList<string, SortedList<string, IGenericEntry>> Groups
        {
            get { return groups; }
        }

        /// <summary>
        /// Instances are cheap, because only the first construction in the process builds the
        /// shared catalogue.
        /// </summary>
        public GenericEntryCollection()
        {
            CreateGenericEntries();
        }

        public IEntry this[int index]
        {
            get
            {
                // An out-of-range position returns null rather than throwing, matching
                // EntryCollection.
                if (index < 0 || index >= itemArray.Length)
                {
                    return null;
                }

                return itemArray[index];
            }
        }

        public IEntry this[EntryId id]
        {
            get
            {
                // Matching uses whatever key equality the dictionary applies to EntryId, and an
                // unknown id gives null.
                if (items.ContainsKey(id))
                    return items[id];

                return null;
            }
        }

        public IEntry Find(string name)
        {
            // The search term is trimmed like the stored names, so surrounding spaces are ignored.
            // The comparison is still exact and case-sensitive, and a null name throws.
            string n = name.Trim();
            IEntry e = null;

            // Linear scan in array order: the first exact match wins, and no match gives null.
            foreach (IGenericEntry entry in itemArray)
            {
                if (entry.Name == n)
                {
                    e = entry;
                    break;
                }
            }
            return e;
        }
    }
}
