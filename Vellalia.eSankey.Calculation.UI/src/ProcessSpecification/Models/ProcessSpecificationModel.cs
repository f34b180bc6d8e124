using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using Vellalia.eSankey.Calculation.DomainModel.Properties;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    /// <summary>
    /// The specification of a process as the editor works on it: an editable copy of its data set
    /// and its interface (links of items to arrows and places, parameter values, allocation).
    /// SaveToOriginal writes the data set back into the specification.
    /// </summary>
    public class ProcessSpecificationModel
    {
        public ProcessSpecificationModel(DomainModel.ProcessSpecifications.ProcessSpecification specification)
        {
            Specification = specification ?? throw new ArgumentNullException(nameof(specification));
            DataSet = new SpecificationDataSetModel(specification.DataSet);
            Interface = new SpecificationInterfaceModel(specification.Interface);
        }

        /// <summary>
        /// The domain specification this model edits.
        /// </summary>
        public DomainModel.ProcessSpecifications.ProcessSpecification Specification { get; }

        public SpecificationDataSetModel DataSet { get; }

        public SpecificationInterfaceModel Interface { get; }

        public bool Locked => Specification.Locked;

        public void SaveToOriginal()
        {
            DataSet.SaveToOriginal();
        }
    }

    /// <summary>
    /// The interface of a specification being edited. Changes go straight to the specification's
    /// interface; the Update methods bring it in line with the items of the data set.
    /// </summary>
    public class SpecificationInterfaceModel
    {
        private readonly ISpecificationInterface m_Interface;

        public SpecificationInterfaceModel(ISpecificationInterface specificationInterface)
        {
            m_Interface = specificationInterface ?? throw new ArgumentNullException(nameof(specificationInterface));
        }

        public Dictionary<string, ArrowId> ItemArrows => m_Interface.ItemArrows;

        public Dictionary<string, ProcessId> ItemPlaces => m_Interface.ItemPlaces;

        public AllocationRule AllocationMethod => m_Interface.AllocationMethod;

        public PropertyId AllocationPropertyId => m_Interface.AllocationPropertyId;

        public ArrowId AllArrows => m_Interface.AllArrows;

        public ArrowId HiddenInputLink => m_Interface.HiddenInputLink;

        public ArrowId HiddenOutputLink => m_Interface.HiddenOutputLink;

        public bool LogDetails => m_Interface.LogDetails;

        public void EnableLogDetails(bool value)
        {
            m_Interface.EnableLogDetails(value);
        }

        public void SetPropertyAllocationMethod(PropertyId propertyId)
        {
            m_Interface.SetPropertyAllocationMethod(propertyId);
        }

        public void SetNonPropertyAllocationMethod(AllocationRule allocationRule)
        {
            m_Interface.SetNonPropertyAllocationMethod(allocationRule);
        }

        /// <summary>
        /// Keeps one value per parameter, taken from the parameter items.
        /// </summary>
        public void UpdateParameterValues(Dictionary<string, ParameterItemModel> parameters)
        {
            m_Interface.ParameterValues.Clear();
            foreach (var parameter in parameters.Values)
            {
                m_Interface.ParameterValues[parameter.Id] = parameter.Value;
            }
        }

        /// <summary>
        /// Keeps one link per input and output item: the link the interface holds, else the one
        /// the item was created with; links of removed items are dropped. Each item takes the
        /// link it ends up with.
        /// </summary>
        public void UpdateLinks(Dictionary<string, InOutItemModel> inputs, Dictionary<string, InOutItemModel> outputs)
        {
            var items = inputs.Values.Concat(outputs.Values).ToList();
            foreach (var id in ItemArrows.Keys.Where(k => items.All(i => i.Id != k)).ToList())
            {
                ItemArrows.Remove(id);
            }
            foreach (var item in items)
            {
                if (ItemArrows.TryGetValue(item.Id, out var arrowId) && arrowId != null)
                {
                    item.LinkGroupId = arrowId;
                }
                else if (item.LinkGroupId != null)
                {
                    ItemArrows[item.Id] = item.LinkGroupId;
                }
            }
        }

        /// <summary>
        /// Drops the places of stock references that no longer exist.
        /// </summary>
        public void UpdatePlaces(Dictionary<string, StockReferenceItemModel> stockReferences)
        {
            foreach (var id in ItemPlaces.Keys.Where(k => !stockReferences.ContainsKey(k)).ToList())
            {
                ItemPlaces.Remove(id);
            }
        }
    }
}
