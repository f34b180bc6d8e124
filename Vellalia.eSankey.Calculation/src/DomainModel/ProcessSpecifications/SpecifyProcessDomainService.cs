/*
 * Edits a process specification in place: it resets the specification to an empty, unknown state,
 * switches its specification type, and adds link, expression and parameter items. Each add writes
 * to both parts of the specification: the data set that holds the item, and the interface that
 * maps the item to an arrow link group or holds its value. That keeps the two parts keyed by the
 * same item ids. The service keeps no state of its own, so one instance can serve any number of
 * specifications.
 */
using System;

using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.DomainModel.Properties;
using Vellalia.eSankey.Calculation.DomainModel.Units;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
    [IoC]
    public class SpecifyProcessDomainService : ISpecifyProcessDomainService
    {
        /// <summary>
        /// Clears every collection of the data set and the interface and restores the defaults: no
        /// functions, physical allocation with no default property, and no calculation check. The
        /// type ends as Unknown, so IsSpecified becomes false.
        /// </summary>
        public void ResetSpecification(IProcessSpecification specification)
        {
            specification.DataSet.Inputs.Clear();
            specification.DataSet.Outputs.Clear();
            specification.DataSet.Parameters.Clear();
            specification.DataSet.Allocations.Clear();
            specification.DataSet.ExternalEffects.Clear();
            specification.DataSet.StockReferences.Clear();
            specification.DataSet.Stocks.Clear();
            specification.DataSet.Functions = string.Empty;
            specification.DataSet.DefaultAllocationMethod = AllocationRule.Physical;
            specification.DataSet.DefaultAllocationPropertyId = null;
            specification.DataSet.CheckProcessForCalculation = false;

            specification.Interface.ItemArrows.Clear();
            specification.Interface.ItemPlaces.Clear();
            specification.Interface.ParameterValues.Clear();
            specification.Interface.InitialStockValues.Clear();

            specification.DataSet.ProcessSpecificationType = ProcessSpecificationType.Unknown;
        }

        /// <summary>
        /// Only the type changes; existing items, parameters and functions are kept.
        /// </summary>
        public void ConvertToUserDefined(IProcessSpecification specification)
        {
            specification.DataSet.ProcessSpecificationType = ProcessSpecificationType.User_m_Defined_Functions;
        }

        /// <summary>
        /// Only the type changes, which makes IsSpecified false while keeping all items.
        /// </summary>
        public void ConvertToUnspecified(IProcessSpecification specification)
        {
            specification.DataSet.ProcessSpecificationType = ProcessSpecificationType.Unspecified;
        }

        /// <summary>
        /// Add throws on a duplicate id, so an item whose id already exists on that side fails
        /// before the interface entry is written. The interface map uses indexer assignment
        /// instead, so the same id added once as an input and once as an output ends up mapped to
        /// whichever link group was written last. A side other than Input or Output throws
        /// NotSupportedException and adds nothing.
        /// </summary>
        private static void AddItemAccordingToSide(IProcessSpecification specification, InOutItem item, SpecificationSides side)
        {
            switch (side)
            {
                case SpecificationSides.Input:
                    specification.DataSet.Inputs.Add(item.Id, item);
                    break;

                case SpecificationSides.Output:
                    specification.DataSet.Outputs.Add(item.Id, item);
                    break;

                default:
                    throw new NotSupportedException(string.Format("SpecificationSides '{0}' is not supported. Must be 'Input' or 'Output'.", side));
            }

            specification.Interface.ItemArrows[item.Id] = item.LinkGroupId;
        }

        /// <summary>
        /// A link item starts with value 0, no expression, no properties and no components, and
        /// keeps the given arrow id.
        /// </summary>
        public InOutItem AddInputLinkVariable(IProcessSpecification specification, string id, EntryId entryId, ArrowId arrowId)
        {
            var inputItem = new InOutItem(
                id,
                entryId,
                0.0,
                string.Empty,
                new PropertyItem[0],
                string.Empty,
                new ComponentItem[0],
                false,
                InOutCellType.Link,
                string.Empty,
                arrowId
            );

            AddItemAccordingToSide(specification, inputItem, SpecificationSides.Input);

            return inputItem;
        }

        /// <summary>
        /// Builds the same item as AddInputLinkVariable but stores it among the outputs.
        /// </summary>
        public InOutItem AddOutputLinkVariable(IProcessSpecification specification, string id, EntryId entryId, ArrowId arrowId)
        {
            var outputItem = new InOutItem(
                id,
                entryId,
                0.0,
                string.Empty,
                new PropertyItem[0],
                string.Empty,
                new ComponentItem[0],
                false,
                InOutCellType.Link,
                string.Empty,
                arrowId
            );

            AddItemAccordingToSide(specification, outputItem, SpecificationSides.Output);

            return outputItem;
        }

        /// <summary>
        /// Expression items differ from link items only in their cell type and in carrying the
        /// given expression text; the value still starts at 0.
        /// </summary>
        public InOutItem AddInputExpressionVariable(IProcessSpecification specification, string id, EntryId entryId, ArrowId arrowId, string expression)
        {
            var inputItem = new InOutItem(
                id,
                entryId,
                0.0,
                string.Empty,
                new PropertyItem[0],
                string.Empty,
                new ComponentItem[0],
                false,
                InOutCellType.Expression,
                expression,
                arrowId
            );

            AddItemAccordingToSide(specification, inputItem, SpecificationSides.Input);

            return inputItem;
        }

        /// <summary>
        /// Output counterpart of AddInputExpressionVariable, with the same item shape.
        /// </summary>
        public InOutItem AddOutputExpressionVariable(IProcessSpecification specification, string id, EntryId entryId, ArrowId arrowId, string expression)
        {
            var outputItem = new InOutItem(
                id,
                entryId,
                0.0,
                string.Empty,
                new PropertyItem[0],
                string.Empty,
                new ComponentItem[0],
                false,
                InOutCellType.Expression,
                expression,
                arrowId
            );

            AddItemAccordingToSide(specification, outputItem, SpecificationSides.Output);

            return outputItem;
        }

        /// <summary>
        /// A null name falls back to the id, so AddParameter(spec, "k", 2.5) yields a parameter
        /// named "k" with value 2.5. Both writes use Add, so a repeated id throws. If only the
        /// interface already holds that id, the data set has already gained the item by the time
        /// the throw happens.
        /// </summary>
        public ParameterItem AddParameter(IProcessSpecification specification, string id, double value, string name = null, string unit = null, string description = null)
        {
            ParameterItem item = new ParameterItem(id, name ?? id, value, unit, description);

            specification.DataSet.Parameters.Add(item.Id, item);

            specification.Interface.ParameterValues.Add(item.Id, item.Value);

            return item;
        }       
    }
}
