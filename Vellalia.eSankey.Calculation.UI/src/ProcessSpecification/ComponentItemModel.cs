/*
 * Holds a component's EntryId and value as a read-only pair, copied either from a ComponentItem or
 * from loose arguments; neither property can change afterwards and no change notifications are
 * raised.
 */
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    public class ComponentItemModel
    {
        private readonly ComponentItem m_Item;

        public ComponentItemModel(ComponentItem item)
        {
            m_Item = item;
            Id = item.Id;
            Value = item.Value;
        }

        public ComponentItemModel(EntryId id, double value)
        {
            Id = id;
            Value = value;
        }

        public EntryId Id { get; }
        public double Value { get; }
    }
}
