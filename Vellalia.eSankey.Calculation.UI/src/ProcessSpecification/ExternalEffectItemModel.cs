/*
 * Wraps an ExternalEffectItem for editing in the UI, keeping the target entry, the effect kind and
 * a free-text description in fields. These are filled either from an existing item or from
 * separate arguments, with id and value going to the base. Each setter returns early on an equal
 * value; otherwise it stores the value and raises a property change for that one property.
 */
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    public class ExternalEffectItemModel : SpecificationItemModel<ExternalEffectItem>
    {
        private EntryId m_EntryId;
        private ExternalEffect m_Effect;
        private string m_Description;

        public ExternalEffectItemModel(ExternalEffectItem item) : base(item)
        {
            m_EntryId = item.EntryId;
            m_Effect = item.Effect;
            m_Description = item.Description;
        }

        public ExternalEffectItemModel(string id, double value, EntryId entryId, ExternalEffect effect, string description) : base(id, value)
        {
            m_EntryId = entryId;
            m_Effect = effect;
            m_Description = description;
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

        public ExternalEffect Effect
        {
            get => m_Effect;
            set
            {
                if (m_Effect == value)
                {
                    return;
                }

                m_Effect = value;
                OnPropertyChanged(nameof(Effect));
            }
        }

        public string Description
        {
            get => m_Description;
            set
            {
                // String == compares contents, so assigning an equal but distinct string, or null
                // over null, raises no notification.
                if (m_Description == value)
                {
                    return;
                }

                m_Description = value;
                OnPropertyChanged(nameof(Description));
            }
        }
    }
}
