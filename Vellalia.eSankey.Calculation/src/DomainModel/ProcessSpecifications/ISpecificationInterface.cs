/*
 * Links a specification's items to the model through string-keyed maps to arrows, places,
 * parameter values and initial stock values. Alongside these it holds the allocation settings, a
 * log-details flag and two hidden link arrows.
 */
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Properties;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
    public interface ISpecificationInterface
    {
        Dictionary<string, ArrowId> ItemArrows { get; }
        Dictionary<string, Processes.ProcessId> ItemPlaces { get; }
        Dictionary<string, double> ParameterValues { get; }
        Dictionary<string, double> InitialStockValues { get; }

        AllocationRule AllocationMethod { get; }
        PropertyId AllocationPropertyId { get; }
        ArrowId AllArrows { get; set; }

        bool LogDetails { get; }
        void EnableLogDetails(bool value);

        /// <summary>
        /// AllocationMethod and AllocationPropertyId have no setters, so allocation changes only
        /// through these two methods: one for a property-based rule, which takes a property id, and
        /// one for all other rules.
        /// </summary>
        void SetPropertyAllocationMethod(PropertyId propertyId);
        void SetNonPropertyAllocationMethod(AllocationRule allocationRule);


        ArrowId HiddenInputLink { get; }
        ArrowId HiddenOutputLink { get; }
    }
}
