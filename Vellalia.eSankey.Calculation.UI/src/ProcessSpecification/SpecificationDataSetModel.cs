/*
 * Wraps a process specification data set in editable UI models and writes them back on request.
 * The constructor copies each keyed collection of the data set into a new dictionary of item
 * models and copies the scalar settings into properties. Inputs, outputs, parameters, stocks,
 * external effects and stock references share one id space through the indexer, which the Add
 * methods and Entry use for lookup. Allocations are kept apart and checked only against
 * themselves. Edits stay in these dictionaries and properties until SaveToOriginal rebuilds the
 * data set's collections from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.eSankey.Calculation.DomainModel;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items;
using Vellalia.eSankey.Calculation.DomainModel.Properties;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    public class SpecificationDataSetModel 
    {
        /// <summary>
        /// Read once in the constructor and written back only by SaveToOriginal, so the data set
        /// keeps its old state until that call.
        /// </summary>
        private readonly ISpecificationDataSet m_DataSet;

        public SpecificationDataSetModel(ISpecificationDataSet dataSet)
        {
            m_DataSet = dataSet;

            // ToDictionary builds new dictionaries, so adding or removing models here changes
            // nothing in the data set until SaveToOriginal. The source collections are
            // dictionaries, so their keys are already unique and non-null.
            Inputs = m_DataSet.Inputs.ToDictionary(item => item.Key, item => new InOutItemModel(item.Value));
            Outputs = m_DataSet.Outputs.ToDictionary(item => item.Key, item => new InOutItemModel(item.Value));
            Parameters = m_DataSet.Parameters.ToDictionary(item => item.Key, item => new ParameterItemModel(item.Value));
            ExternalEffects = m_DataSet.ExternalEffects.ToDictionary(item => item.Key,
                item => new ExternalEffectItemModel(item.Value));
            StockReferences = m_DataSet.StockReferences.ToDictionary(item => item.Key,
                item => new StockReferenceItemModel(item.Value));
            Stocks = m_DataSet.Stocks.ToDictionary(item => item.Key, item => new StockItemModel(item.Value));

            Allocations = m_DataSet.Allocations.ToDictionary(item => item.Key, item => new AllocationItemModel(item.Value));

            Functions = m_DataSet.Functions;

            DefaultAllocationMethod = m_DataSet.DefaultAllocationMethod;

            DefaultAllocationPropertyId = m_DataSet.DefaultAllocationPropertyId;

            // MSA is mapped to LCI, and other types are kept. For example, a data set of type MSA
            // shows LCI here, and SaveToOriginal writes LCI back.
            ProcessSpecificationType = m_DataSet.ProcessSpecificationType == ProcessSpecificationType.MSA ? ProcessSpecificationType.LCI : m_DataSet.ProcessSpecificationType;

            CheckProcessForCalculation = m_DataSet.CheckProcessForCalculation;

        }

        public Dictionary<string, InOutItemModel> Inputs { get; }
        public Dictionary<string, InOutItemModel> Outputs { get; }
        public Dictionary<string, ParameterItemModel> Parameters { get; }
        public Dictionary<string, ExternalEffectItemModel> ExternalEffects { get; }
        public Dictionary<string, StockReferenceItemModel> StockReferences { get; }
        public Dictionary<string, StockItemModel> Stocks { get; }
        public Dictionary<string, AllocationItemModel> Allocations { get; }

        /// <summary>
        /// Returns the model stored under the id, or null when none holds it. The search order is
        /// inputs, outputs, parameters, stocks, external effects, then stock references, and the
        /// first match wins. Allocations are never searched. A null id makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public SpecificationItemModel this[string id]
        {
            get
            {
                SpecificationItemModel item = null;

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
        /// Resolves a specification id to its entry through the model's EntryId. Returns null when
        /// the id is unknown, when the model is a parameter (which has no EntryId), or when the
        /// EntryId is null.
        /// </summary>
        public IEntry Entry(IEntryCollection entries, string specificationId)
        {
            // A new collection is created on every call.
            var genericEntries = new GenericEntryCollection();

            var item = this[specificationId];
            if (item == null)
            {
                return null;
            }

            EntryId entryId = null;

            if (item is InOutItemModel)
            {
                entryId = (item as InOutItemModel).EntryId;
            }
            else if (item is ExternalEffectItemModel)
            {
                entryId = (item as ExternalEffectItemModel).EntryId;
            }
            else if (item is StockReferenceItemModel)
            {
                entryId = (item as StockReferenceItemModel).EntryId;
            }
            else if (item is StockItemModel)
            {
                entryId = (item as StockItemModel).EntryId;
            }

            if (entryId == null)
            {
                return null;
            }

            // The generic entries are looked up first, then the passed-in entries; null is
            // returned when neither holds the id.
            return genericEntries[entryId] ?? entries[entryId];
        }

        public string Functions { get; set; }

        public AllocationRule DefaultAllocationMethod { get; set; }

        public PropertyId DefaultAllocationPropertyId { get; set; }

        public ProcessSpecificationType ProcessSpecificationType { get; set; }

        /// <summary>
        /// Adds the item only if its id is found by none of the collections the indexer searches.
        /// Left stores it as an input and Right as an output. Any other side leaves both
        /// dictionaries untouched and returns false, even for an unused id.
        /// </summary>
        public bool Add(InOutItemModel anInOutItem, SpecificationSides side)
        {
            bool added = false;

            if (this[anInOutItem.Id] == null)
            {
                if (side == SpecificationSides.Left)
                {
                    Inputs.Add(anInOutItem.Id, anInOutItem);
                    added = true;
                }
                else if (side == SpecificationSides.Right)
                {
                    Outputs.Add(anInOutItem.Id, anInOutItem);
                    added = true;

                }
            }

            return added;
        }

        /// <summary>
        /// Refused with false when the id is already used by any input, output, parameter, stock,
        /// external effect or stock reference.
        /// </summary>
        public bool Add(ParameterItemModel aParameterItemModel)
        {
            bool added = false;

            if (this[aParameterItemModel.Id] == null)
            {
                Parameters.Add(aParameterItemModel.Id, aParameterItemModel);
                added = true;
            }

            return added;
        }

        /// <summary>
        /// Uses the same cross-collection duplicate check as the other Add overloads, through the
        /// indexer.
        /// </summary>
        public bool Add(StockItemModel aStockItemModel)
        {
            bool added = false;

            if (this[aStockItemModel.Id] == null)
            {
                Stocks.Add(aStockItemModel.Id, aStockItemModel);
                added = true;
            }

            return added;
        }

        /// <summary>
        /// Allocation ids are checked only against Allocations, so an allocation may share its id
        /// with an input or output.
        /// </summary>
        public bool Add(AllocationItemModel itemModel)
        {
            var added = false;

            if (!Allocations.ContainsKey(itemModel.Id))
            {
                Allocations.Add(itemModel.Id, itemModel);
                added = true;
            }

            return added;
        }

        public bool CheckProcessForCalculation { get; set; }

        /// <summary>
        /// Tells whether id is already taken by any item other than the one whose own Id equals
        /// ignoreId. This lets a rename keep the item's current id. For example, ExistsID("a", "a")
        /// is false when only the input "a" holds it.
        /// </summary>
        public bool ExistsID(string id, string ignoreId)
        {
            foreach (var input in Inputs.Values)
            {
                if (input.Id != ignoreId && id == input.Id)
                {
                    return true;
                }
            }

            foreach (var output in Outputs.Values)
            {
                if (output.Id != ignoreId && id == output.Id)
                {
                    return true;
                }
            }

            foreach (var parameter in Parameters.Values)
            {
                if (parameter.Id != ignoreId && id == parameter.Id)
                {
                    return true;
                }
            }

            foreach (var externalEffect in ExternalEffects.Values)
            {
                if (externalEffect.Id != ignoreId && id == externalEffect.Id)
                {
                    return true;
                }
            }

            foreach (var stockReference in StockReferences.Values)
            {
                if (stockReference.Id != ignoreId && id == stockReference.Id)
                {
                    return true;
                }
            }

            foreach (var stock in Stocks.Values)
            {
                // Stocks are matched on their inflow and outflow ids, not on their own Id.
                // ignoreId is still compared with the stock's Id, so renaming a stock skips both
                // of its flow ids.
                if (stock.Id != ignoreId && ((id == stock.InflowId) || (id == stock.OutflowId)))
                {
                    return true;
                }
            }

            return false;
        }

        public bool ContainsAvoidedBurden()
        {
            // True when at least one allocation, on either side, is of type AvoidedBurden.
            return Allocations.Any(kvp => kvp.Value.AllocationType == AllocationType.AvoidedBurden);
        }

        /// <summary>
        /// Rebuilds every collection of the data set from the current models and then copies the
        /// scalar settings back. Models removed from the dictionaries disappear from the data set,
        /// because each destination is cleared first.
        /// </summary>
        public void SaveToOriginal()
        {
            TransferDictionary(Inputs, m_DataSet.Inputs, model => new InOutItem(model.Id, model.EntryId, model.Value, model.Unit, 
                model.Properties.Select(p => new PropertyItem(p.PropertyId, p.Value)).ToArray(),
                model.Alias, 
                model.Components.Select(c => new ComponentItem(c.Id, c.Value)).ToArray(), 
                model.MaterialLoss, 
                model.CellType, 
                model.CellExpression,
                model.LinkGroupId
            ));

            TransferDictionary(Outputs, m_DataSet.Outputs, model => new InOutItem(model.Id, model.EntryId, model.Value,model.Unit, 
                model.Properties.Select(p => new PropertyItem(p.PropertyId, p.Value)).ToArray(),
                model.Alias,
                model.Components.Select(c => new ComponentItem(c.Id, c.Value)).ToArray(), 
                model.MaterialLoss, model.CellType, 
                model.CellExpression,
                model.LinkGroupId
            ));

            TransferDictionary(Parameters, m_DataSet.Parameters,
                model => new ParameterItem(model.Id, model.Name, model.Value, model.Unit, model.Description));

            TransferDictionary(ExternalEffects, m_DataSet.ExternalEffects,
                model => new ExternalEffectItem(model.Id, model.EntryId, model.Effect, model.Description));

            TransferDictionary(StockReferences, m_DataSet.StockReferences,
                model => new StockReferenceItem(model.Id, model.EntryId));

            TransferDictionary(Stocks, m_DataSet.Stocks,
                model => new StockItem(model.Id, model.EntryId, model.InflowId, model.OutflowId, model.Value));

            TransferDictionary(Allocations, m_DataSet.Allocations,
                model => new AllocationItem(model.Side, model.AllocationType, model.Value));

            m_DataSet.Functions = Functions;

            m_DataSet.DefaultAllocationMethod = DefaultAllocationMethod;

            m_DataSet.DefaultAllocationPropertyId = DefaultAllocationPropertyId;

            m_DataSet.ProcessSpecificationType = ProcessSpecificationType;

            m_DataSet.CheckProcessForCalculation = CheckProcessForCalculation;

        }

        /// <summary>
        /// Replaces the destination's contents with one item per source entry under the same key.
        /// Changed models are rebuilt through create from their current values. Unchanged models
        /// reuse the Item they already hold, so untouched entries keep their existing item objects.
        /// </summary>
        private void TransferDictionary<TKey, TValue1, TValue2>(
            Dictionary<TKey, TValue1> source, 
            Dictionary<TKey, TValue2> destination, 
            Func<TValue1, TValue2> create)
            where TValue1: SpecificationItemModel<TValue2> 
            where TValue2 : SpecificationItem
        {
            // Clearing first makes the destination mirror the source exactly, so no stale or
            // deleted keys survive, and Add cannot meet a duplicate key.
            destination.Clear();

            foreach (var kvp in source)
            {
                if (kvp.Value.Changed)
                {
                    // For inputs and outputs, create copies the properties and components into new
                    // arrays. The rebuilt item therefore holds those values as they are at save
                    // time.
                    destination.Add(kvp.Key, create(kvp.Value));
                }
                else
                {
                    destination.Add(kvp.Key, kvp.Value.Item);
                }
            }

        }


    }
}
