/*
 * Holds the items of a process specification in string-keyed dictionaries, one for each kind of
 * item. It also holds the functions text, the default allocation rule and property, the
 * specification type, and a flag that controls checking the process for calculation.
 */
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items;
using Vellalia.eSankey.Calculation.DomainModel.Properties;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
    public interface ISpecificationDataSet
    {
        Dictionary<string, InOutItem> Inputs { get; }
        Dictionary<string, InOutItem> Outputs { get; }
        Dictionary<string, ParameterItem> Parameters { get; }
        Dictionary<string, ExternalEffectItem> ExternalEffects { get; }
        Dictionary<string, StockReferenceItem> StockReferences { get; }
        Dictionary<string, StockItem> Stocks { get; }
        Dictionary<string, AllocationItem> Allocations { get; }

        SpecificationItem this[string id] { get; }

        /// <summary>
        /// The entry of an item is resolved against an entry collection passed in by the caller.
        /// </summary>
        IEntry Entry(IEntryCollection entries, string specificationItemId);

        string Functions { get; set; }

        AllocationRule DefaultAllocationMethod { get; set; }

        PropertyId DefaultAllocationPropertyId { get; set; }

        ProcessSpecificationType ProcessSpecificationType { get; set; }

        /// <summary>
        /// Only in/out items take a SpecificationSides value to choose between inputs and outputs;
        /// every Add overload returns a bool.
        /// </summary>
        bool Add(InOutItem anInOutItem, SpecificationSides side);
        bool Add(ParameterItem aParameterItem);

        bool Add(AllocationItem item);

        bool Add(StockItem item);

        bool CheckProcessForCalculation { get; set; }

        bool ExistsID(string id, string ignoreSpecificationItem);

        MasterDataReferences GetMasterDataReferences(IEntryCollection entries, PropertyCollection properties);

        bool ContainsAvoidedBurden();
    }
}
