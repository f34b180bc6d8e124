using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    /// <summary>
    /// Editable copy of a stock reference item: the entry whose stock is referenced.
    /// </summary>
    public class StockReferenceItemModel : SpecificationItemModel<StockReferenceItem>
    {
        private EntryId m_EntryId;

        public StockReferenceItemModel(StockReferenceItem item) : base(item)
        {
            m_EntryId = item.EntryId;
        }

        public StockReferenceItemModel(string id, double value, EntryId entryId) : base(id, value)
        {
            m_EntryId = entryId;
        }

        public EntryId EntryId
        {
            get => m_EntryId;
            set
            {
                if (m_EntryId == value)
                {
                    return;
                }
                m_EntryId = value;
                OnPropertyChanged(nameof(EntryId));
            }
        }
    }

    /// <summary>
    /// Editable copy of a stock item: the entry stored and the ids of its inflow and outflow.
    /// </summary>
    public class StockItemModel : SpecificationItemModel<StockItem>
    {
        public StockItemModel(StockItem item) : base(item)
        {
            EntryId = item.EntryId;
            InflowId = item.InflowId;
            OutflowId = item.OutflowId;
        }

        public EntryId EntryId { get; }

        public string InflowId { get; }

        public string OutflowId { get; }
    }
}
