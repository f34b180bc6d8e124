/*
 * Checks a process specification against the current entries, properties, arrows and storage
 * places, repairs what it can in place, and gathers messages keyed by item id.
 * ValidateSpecification is the entry point. It applies the input/output rule for the specification
 * type and pushes parameters, links and stock references into the interface. Unless the
 * specification is locked, it then drops items whose entry no longer resolves, clears dangling
 * arrow and place references, and normalizes allocation settings. Each check returns false on any
 * problem, and results are combined with &= so every check still runs and all messages are
 * collected.
 */
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Properties;
using Vellalia.eSankey.Calculation.DomainModel.Scenarios;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification;
using System.Linq;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.UI.Processes;
using Vellalia.eSankey.Calculation.UI.Analysis;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.UI
{
    public class ModelValidation
    {
        /// <summary>
        /// The result is true only if every check that ran passed. messages is always assigned,
        /// even when the result is false. A locked specification gets only the type rule and the
        /// interface updates; nothing in it is removed or cleared.
        /// </summary>
        public static bool ValidateSpecification(IEntryCollection entries, PropertyCollection properties, ProcessSpecificationModel specification, InterfaceElementCollection interfaceElements,
            out ValidationMessageCollection messages)
        {
            ValidationMessageCollection msgs = new ValidationMessageCollection();
            bool ok = true;

            // Allocation-type specifications may not have inputs or outputs. Since ok starts true,
            // it is false after these two lines exactly when either dictionary is non-empty, and
            // every offending item is then flagged.
            if (specification.DataSet.ProcessSpecificationType == ProcessSpecificationType.EntryAllocation || specification.DataSet.ProcessSpecificationType == ProcessSpecificationType.FunctionAllocation)
            {
                ok &= specification.DataSet.Inputs.Count < 1;
                ok &= specification.DataSet.Outputs.Count < 1;

                if (!ok)
                {
                    foreach (var item in specification.DataSet.Inputs.Values)
                        msgs.Add(item.Id, "No input and output entries allowed");
                    foreach (var item in specification.DataSet.Outputs.Values)
                        msgs.Add(item.Id, "No input and output entries allowed");
                }
            }
            else if (!(specification.DataSet.Inputs.Count > 0 || specification.DataSet.Outputs.Count > 0) && ((specification.DataSet.ExternalEffects.Count > 0)
                & (specification.DataSet.Functions.Length > 0)))
            {
                // This is reached for other types when there are no inputs and no outputs but
                // there are both external effects and functions. For example, 0 inputs, 0 outputs,
                // 2 effects and 1 function yields this message with an empty id. With no external
                // effects, there is no message.
                msgs.Add(string.Empty, "No input and/or output entries specified");
                ok = false;
            }

            // This runs before the lock check, so parameter values reach the interface even for
            // locked specifications.
            specification.Interface.UpdateParameterValues(specification.DataSet.Parameters);
            if (!specification.Locked)
            {
                // Stale in/out items are removed before UpdateLinks, so the interface is refreshed
                // only from the items that survive.
                ok &= RemoveInvalidInOutEntries(entries, specification, specification.DataSet.Inputs, msgs);
                ok &= RemoveInvalidInOutEntries(entries, specification, specification.DataSet.Outputs, msgs);
            }
            specification.Interface.UpdateLinks(specification.DataSet.Inputs, specification.DataSet.Outputs);
            specification.Interface.UpdatePlaces(specification.DataSet.StockReferences);
            if (!specification.Locked)
            {
                // These checks run after the interface update, so CheckInOutEntries sees the links
                // and places just written into it.
                ok &= CheckInOutEntries(entries, properties, interfaceElements.InputArrows, interfaceElements.OutputArrows, specification, msgs);
                ok &= CheckStockReferences(interfaceElements.StoragePlaces, specification, msgs);
                ok &= RemoveInvalidExternalEffectEntries(entries, specification, specification.DataSet.ExternalEffects, msgs);
                ok &= RemoveInvalidStockEntries(entries, specification, specification.DataSet.StockReferences, msgs);
                ok &= RemoveInvalidAllocationEntries(entries, specification, specification.DataSet.Allocations, msgs);
                ok &= CheckAllocationRules(entries, properties, specification, msgs);
            }
            messages = msgs;
            return ok;
        }

        /// <summary>
        /// Sets to null every item place whose id is not in availablePlaces and reports each one.
        /// msgs may be null, in which case the places are only cleared. The result is false if any
        /// place was cleared.
        /// </summary>
        public static bool CheckStockReferences(IEnumerable<ProcessId> availablePlaces, ProcessSpecificationModel specification, ValidationMessageCollection msgs)
        {
            bool ok = true;
            foreach (var item in specification.Interface.ItemPlaces.ToList())
            {
                ProcessId placeId = item.Value;
                // FirstOrDefault returning null means no available place compares equal to this
                // id.
                if (availablePlaces.FirstOrDefault(place => place == placeId) == null)
                {
                    // The loop runs over a copy, since assigning an existing key while enumerating
                    // the dictionary itself can make the enumerator throw on the next step.
                    specification.Interface.ItemPlaces[item.Key] = null;
                    ok = false;
                    if (msgs != null)
                        msgs.Add(item.Key, "Referenced storage place not longer valid");
                }
            }
            return ok;
        }
        /// <summary>
        /// Normalizes the interface and data-set allocation settings, then enforces the
        /// partitioning and physical rules. The data-set default repairs are silent and do not
        /// affect the result. The interface problems, the missing partitioning and the
        /// physical-rule violations all make it false.
        /// </summary>
        private static bool CheckAllocationRules(IEntryCollection entries, PropertyCollection properties, ProcessSpecificationModel specification, ValidationMessageCollection msgs)
        {
            bool ok = true;
            // Any method other than Property is passed back through
            // SetNonPropertyAllocationMethod. Property without a property id is only reported and
            // left as it is.
            if (specification.Interface.AllocationMethod != AllocationRule.Property)
                specification.Interface.SetNonPropertyAllocationMethod(specification.Interface.AllocationMethod);
            else if (specification.Interface.AllocationPropertyId == null)
            {
                ok = false;
                msgs.Add(string.Empty, "No property specified (allocation rule 'Property')");
            }
            // This tests only the id, not the method. An id that no longer resolves in properties
            // switches the interface to Physical and is reported.
            if (specification.Interface.AllocationPropertyId != null && properties[specification.Interface.AllocationPropertyId] == null)
            {
                specification.Interface.SetNonPropertyAllocationMethod(AllocationRule.Physical);
                ok = false;
                msgs.Add(string.Empty, "Property not longer valid (property-based allocation rule)");
            }

            // Silent repair of the default: a non-Property method loses any property id, and
            // Property without an id becomes Physical. For example, Physical with id p1 ends with
            // a null id.
            if (specification.DataSet.DefaultAllocationMethod != AllocationRule.Property)
                specification.DataSet.DefaultAllocationPropertyId = null;
            else if (specification.DataSet.DefaultAllocationPropertyId == null)
                specification.DataSet.DefaultAllocationMethod = AllocationRule.Physical;
            // After the step above, a non-null id implies the method is Property. If that property
            // is gone, both fall back to Physical, again without a message.
            if (specification.DataSet.DefaultAllocationPropertyId != null && properties[specification.DataSet.DefaultAllocationPropertyId] == null)
            {
                specification.DataSet.DefaultAllocationPropertyId = null;
                specification.DataSet.DefaultAllocationMethod = AllocationRule.Physical;
            }

            // Partitioning and non-Partitioning allocations are counted separately. For example,
            // three allocations that are all non-Partitioning give 0 and 3, and all three are
            // flagged. An empty set gives no message.
            int allocationItems = 0;
            int otherAllocationItems = 0;
            foreach (var item in specification.DataSet.Allocations.Values)
            {
                if (item.AllocationType == AllocationType.Partitioning)
                    allocationItems++;
                if (item.AllocationType != AllocationType.Partitioning)
                    otherAllocationItems++;
            }
            if (otherAllocationItems > 0 && allocationItems < 1)
            {
                ok = false;
                foreach (var item in specification.DataSet.Allocations.Values)
                {
                    msgs.Add(item.Id, "Allocation rule for at least 1 function must be 'Allocation (Partitioning)'");
                }
            }
            // This uses the interface method, which may have just been forced to Physical above.
            // Unresolved entries add no unit but still count toward sides. Items on a side other
            // than Default or OtherSide are counted in neither.
            if (specification.Interface.AllocationMethod == AllocationRule.Physical)
            {
                int otherSideItems = 0;
                int defaultSideItems = 0;
                HashSet<string> unitNames = new HashSet<string>();
                foreach (var item in specification.DataSet.Allocations.Values)
                {
                    if (item.Side == SpecificationSides.OtherSide)
                        otherSideItems++;
                    if (item.Side == SpecificationSides.Default)
                        defaultSideItems++;

                    var entry = specification.DataSet.Entry(entries, item.Id);
                    if (entry != null)
                    {
                        if (!unitNames.Contains(entry.UnitName))
                            unitNames.Add(entry.UnitName);
                    }
                }
                // Two distinct unit names, for example one function in one unit and one in
                // another, flag every allocation, including ones whose unit matched.
                if (unitNames.Count > 1)
                {
                    ok = false;
                    foreach (var item in specification.DataSet.Allocations.Values)
                    {
                        msgs.Add(item.Id, "All functions must have the same unit (allocation rule 'Physical')");
                    }
                }
                if (otherSideItems > 0 && defaultSideItems > 0)
                {
                    ok = false;
                    foreach (var item in specification.DataSet.Allocations.Values)
                    {
                        msgs.Add(item.Id, "All functions must be on the same side (allocation rule 'Physical')");
                    }
                }
            }
            return ok;
        }

        /// <summary>
        /// Removes external-effect items whose entry no longer resolves. They are collected first
        /// and removed in a second pass, because removing from a dictionary while enumerating its
        /// Values throws. Returns false if anything was removed.
        /// </summary>
        private static bool RemoveInvalidExternalEffectEntries(IEntryCollection entries, ProcessSpecificationModel specification, Dictionary<string, ExternalEffectItemModel> items, ValidationMessageCollection msgs)
        {
            bool ok = true;
            var tbd = new LinkedList<SpecificationItemModel>();
            foreach (var item in items.Values)
            {
                if (specification.DataSet.Entry(entries, item.Id) == null)
                    tbd.AddLast(item);
            }
            foreach (var item in tbd)
            {
                string id = item.Id;
                items.Remove(id);
                ok = false;
                msgs.Add(id, "Entry not longer valid");
            }
            return ok;
        }
        /// <summary>
        /// This is the same two-pass removal as for external effects, applied to stock-reference
        /// items.
        /// </summary>
        private static bool RemoveInvalidStockEntries(IEntryCollection entries, ProcessSpecificationModel specification, Dictionary<string, StockReferenceItemModel> items, ValidationMessageCollection msgs)
        {
            bool ok = true;
            var tbd = new LinkedList<SpecificationItemModel>();
            foreach (var item in items.Values)
            {
                if (specification.DataSet.Entry(entries, item.Id) == null)
                    tbd.AddLast(item);
            }
            foreach (var item in tbd)
            {
                string id = item.Id;
                items.Remove(id);
                ok = false;
                msgs.Add(id, "Entry not longer valid");
            }
            return ok;
        }
        /// <summary>
        /// This is the same two-pass removal, applied to an input or output dictionary. The caller
        /// runs it once for each.
        /// </summary>
        private static bool RemoveInvalidInOutEntries(IEntryCollection entries, ProcessSpecificationModel specification, Dictionary<string, InOutItemModel> items, ValidationMessageCollection msgs)
        {
            bool ok = true;
            var tbd = new LinkedList<SpecificationItemModel>();
            foreach (var item in items.Values)
            {
                if (specification.DataSet.Entry(entries, item.Id) == null)
                    tbd.AddLast(item);
            }
            foreach (var item in tbd)
            {
                string id = item.Id;
                items.Remove(id);
                ok = false;
                msgs.Add(id, "Entry not longer valid");
            }
            return ok;
        }
        /// <summary>
        /// This is the same two-pass removal for allocation items, with a message that names the
        /// allocation rules.
        /// </summary>
        private static bool RemoveInvalidAllocationEntries(IEntryCollection entries, ProcessSpecificationModel specification, Dictionary<string, AllocationItemModel> items, ValidationMessageCollection msgs)
        {
            bool ok = true;
            var tbd = new LinkedList<SpecificationItemModel>();
            foreach (var item in items.Values)
            {
                if (specification.DataSet.Entry(entries, item.Id) == null)
                    tbd.AddLast(item);
            }
            foreach (var item in tbd)
            {
                string id = item.Id;
                items.Remove(id);
                ok = false;
                msgs.Add(id, "Entry of function not longer valid (allocation rules)");
            }
            return ok;
        }

        /// <summary>
        /// First clears unknown arrow links, then walks inputs and outputs. For each item it strips
        /// stale properties and components, checks the coefficient, and classifies the item by its
        /// arrow. It enforces no duplicate arrow/entry pairs and at most one 'all nodes' item.
        /// Property and component stripping never changes the result.
        /// </summary>
        private static bool CheckInOutEntries(IEntryCollection entries, PropertyCollection properties,
            List<DomainModel.Arrows.ArrowId> availableInputLinks, List<DomainModel.Arrows.ArrowId> availableOutputLinks,
            ProcessSpecificationModel specification, ValidationMessageCollection msgs)
        {
            bool ok = CheckInOutLinks(availableInputLinks, availableOutputLinks, specification, msgs);

            // Pass 0 uses Inputs and pass 1 uses Outputs. The per-pass collections are recreated
            // each time, so duplicates and the 'all nodes' limit are judged separately for inputs
            // and outputs.
            for (int inoutIdx = 0; inoutIdx <= 1; inoutIdx++)
            {
                var allNodeEntries = new List<InOutItemModel>();
                var okEntries = new List<InOutItemModel>();
                var dict = specification.DataSet.Inputs;
                if (inoutIdx == 1)
                    dict = specification.DataSet.Outputs;
                var okEntryArrowCombinations = new HashSet<string>();
                foreach (var inOutItem in dict.Values)
                {
                    int removed = 0;
                    int okItems = 0;
                    if(inOutItem.Properties != null)
                    {
                        // Properties whose id no longer resolves are collected and removed after
                        // the loop, so the indexed walk is not disturbed.
                        var tbd = new List<PropertyItemModel>();
                        for (int i = 0; i < inOutItem.Properties.Count; i++)
                        {
                            PropertyItemModel pi = inOutItem.Properties[i];
                            if(properties[pi.PropertyId] == null)
                            {
                                tbd.Add(pi);
                                removed++;
                            }
                        }
                        foreach (var pi in tbd)
                            inOutItem.Properties.Remove(pi);
                        PropertyItemModel[] okPropertyItems = new PropertyItemModel[inOutItem.Properties.Count];
                        okItems = 0;
                        foreach (var item in inOutItem.Properties)
                        {
                            if (item.PropertyId != null)
                            {
                                okPropertyItems[okItems] = item;
                                okItems++;
                            }
                        }
                    }
                    removed = 0;
                    if (inOutItem.Components != null)
                    {
                        // Components are looked up in entries rather than properties; ones that no
                        // longer resolve are removed in the same collect-then-remove way.
                        List<ComponentItemModel> tbd = new List<ComponentItemModel>();
                        for (int i = 0; i < inOutItem.Components.Count; i++)
                        {
                            ComponentItemModel ci = inOutItem.Components[i];
                            if (entries[ci.Id] == null)
                            {
                                tbd.Add(ci);
                                removed++;
                            }
                        }
                        foreach (var ci in tbd)
                            inOutItem.Components.Remove(ci);
                        ComponentItemModel[] okComponentItems = new ComponentItemModel[inOutItem.Components.Count];
                        okItems = 0;
                        foreach (var item in inOutItem.Components)
                        {
                            if (item.Id != null)
                            {
                                okComponentItems[okItems] = item;
                                okItems++;
                            }
                        }
                    }

                    if (specification.DataSet.ProcessSpecificationType == ProcessSpecificationType.Normal
                            || specification.DataSet.ProcessSpecificationType == ProcessSpecificationType.Command)
                    {
                        // Only Normal and Command specifications require a positive coefficient,
                        // so 0 or -1.5 is flagged there and accepted for other types.
                        if (inOutItem.Value <= 0)
                        {
                            ok = false;
                            msgs.Add(inOutItem.Id, "Coefficient must be positive");
                        }
                    }

                    // A missing key gives 'Cannot find arrow'. A present key is one of three
                    // cases: a concrete arrow, null (for example, cleared by CheckInOutLinks just
                    // before), or the AllArrows marker, which means 'all nodes'.
                    if (specification.Interface.ItemArrows.TryGetValue(inOutItem.Id, out DomainModel.Arrows.ArrowId arrowId))
                    {
                        if (arrowId != null && arrowId != specification.Interface.AllArrows)
                        {
                            // Two items with the same arrow and the same entry id build the same
                            // key. Whichever is enumerated later is flagged as a multiple
                            // specification.
                            string key = arrowId.ToString() + "_" + inOutItem.EntryId.ToString();
                            if (okEntryArrowCombinations.Contains(key))
                            {
                                ok = false;
                                msgs.Add(inOutItem.Id, "Multiple specification");
                            } else
                            {
                                okEntryArrowCombinations.Add(key);
                            }
                            // An entry that does not resolve is treated as generic. okEntries
                            // collects the generic items on concrete arrows for the 'all nodes'
                            // check below.
                            bool genericEntry = true;
                            IEntry entry = specification.DataSet.Entry(entries, inOutItem.Id);
                            if (entry != null)
                            {
                                if (!(entry is GenericEntry))
                                    genericEntry = false;
                            }
                            if (genericEntry)
                                okEntries.Add(inOutItem);
                        }
                        else if (arrowId == null)
                        {
                            msgs.Add(inOutItem.Id, "Invalid arrow");
                            ok = false;
                        }
                        else
                        {
                            // Here the default runs the other way: an unresolved entry counts as
                            // ordinary and is rejected. Every AllArrows item is still recorded,
                            // flagged or not.
                            bool ordinary = true;
                            IEntry entry = specification.DataSet.Entry(entries, inOutItem.Id);
                            if (entry != null)
                            {
                                if (entry is GenericEntry)
                                    ordinary = false;
                            }
                            if (ordinary)
                            {
                                msgs.Add(inOutItem.Id, "Ordinary entries not allowed");
                                ok = false;
                            }
                            allNodeEntries.Add(inOutItem);
                        }

                    }
                    else
                    {
                        msgs.Add(inOutItem.Id, "Cannot find arrow");
                        ok = false;
                    }
                }
                // At most one 'all nodes' item is allowed per side, and only if no generic item is
                // on a concrete arrow. For example, 1 all-nodes item with 2 generic items flags
                // the two generic ones, and 2 all-nodes items flag both.
                if (allNodeEntries.Count > 0)
                {
                    if (allNodeEntries.Count == 1)
                    {
                        if (okEntries.Count > 0)
                        {
                            foreach (var item in okEntries)
                                msgs.Add(item.Id, "Only 1 'all nodes' item allowed (no other generic items)");
                            ok = false;
                        }
                    }
                    else
                    {
                        foreach (var item in allNodeEntries)
                            msgs.Add(item.Id, "Only 1 'all nodes' item allowed");
                        ok = false;
                    }
                }
            }
            return ok;
        }
        /// <summary>
        /// Any arrow id that is not an available input or output link, not one of the hidden links
        /// and not AllArrows is set to null and reported. Keys are gathered in a set and written
        /// after the loop, so the dictionary is not changed while it is being enumerated.
        /// </summary>
        private static bool CheckInOutLinks(List<DomainModel.Arrows.ArrowId> availableInputLinks, List<DomainModel.Arrows.ArrowId> availableOutputLinks, ProcessSpecificationModel specification, ValidationMessageCollection msgs)
        {
            bool ok = true;
            HashSet<string> toBeCleared = new HashSet<string>();
            foreach (var item in specification.Interface.ItemArrows)
            {
                DomainModel.Arrows.ArrowId arrowId = item.Value;
                if ((availableInputLinks.Find(link => link == arrowId) == null) &&
                    (availableOutputLinks.Find(link => link == arrowId) == null) &&
                    (arrowId != specification.Interface.HiddenInputLink) && (arrowId != specification.Interface.HiddenOutputLink)
                     && (arrowId != specification.Interface.AllArrows)
                    )
                {
                    if (!toBeCleared.Contains(item.Key))
                        toBeCleared.Add(item.Key);
                    ok = false;
                    if (msgs != null)
                        msgs.Add(item.Key, "Arrow of an input/output item not longer valid");
                }
            }
            foreach (var item in toBeCleared)
                specification.Interface.ItemArrows[item] = null;
            return ok;
        }
        /// <summary>
        /// Matches item places against engine places by Id, sets unmatched ones to null and reports
        /// them with a stock-reference message. msgs may be null.
        /// </summary>
        private static bool CheckStockPlaces(List<Engine.DomainModel.ICalcPlace> availablePlaces, DomainModel.ProcessSpecifications.ProcessSpecification specification, ValidationMessageCollection msgs)
        {
            bool ok = true;
            foreach (var item in specification.Interface.ItemPlaces)
            {
                ProcessId placeId = item.Value;
                if (availablePlaces.Find(place => place.Id == placeId) == null)
                {
                    specification.Interface.ItemPlaces[item.Key] = null;
                    ok = false;
                    if (msgs != null)
                        msgs.Add(item.Key, "Place of a stock reference not longer valid");
                }
            }
            return ok;
        }
        /// <summary>
        /// Overload of CheckStockReferences for engine places, matching on each place's Id and
        /// iterating over a copy in the same way.
        /// </summary>
        private static bool CheckStockReferences(List<Engine.DomainModel.ICalcPlace> availablePlaces, ProcessSpecificationModel specification, ValidationMessageCollection msgs)
        {
            bool ok = true;
            foreach (var item in specification.Interface.ItemPlaces.ToList())
            {
                ProcessId placeId = item.Value;
                if (availablePlaces.Find(place => place.Id == placeId) == null)
                {
                    specification.Interface.ItemPlaces[item.Key] = null;
                    ok = false;
                    if (msgs != null)
                        msgs.Add(item.Key, "Referenced storage place not longer valid");
                }
            }
            return ok;
        }
    }
}
