/*
 * Wraps an AllocationItem for the UI as an editable model. Both constructors copy allocation type,
 * side and validity into fields, either from an existing item or from loose values, with id and
 * value going to the base. Each setter stores a new value and raises a property change only when
 * the value differs, so assigning the same value again stays silent. Coefficient is derived from
 * the current type and Value.
 */
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    public class AllocationItemModel : SpecificationItemModel<AllocationItem>
    {
        private AllocationType m_AllocationType;
        private bool m_Valid;
        private SpecificationSides m_Side;

        public AllocationItemModel(AllocationItem item) : base(item)
        {
            m_AllocationType = item.AllocationType;
            m_Side = item.Side;
            m_Valid = item.Valid;
        }

        public AllocationItemModel(string id, double value, AllocationType allocationType, SpecificationSides side, bool valid) : base(id, value)
        {
            m_AllocationType = allocationType;
            m_Side = side;
            m_Valid = valid;
        }

        public AllocationType AllocationType
        {
            get => m_AllocationType;
            set
            {
                if (m_AllocationType == value)
                {
                    return;
                }

                m_AllocationType = value;
                OnPropertyChanged(nameof(AllocationType));
            }
        }

        public bool Valid
        {
            get => m_Valid;
            set
            {
                if (m_Valid == value)
                {
                    return;
                }

                m_Valid = value;
                OnPropertyChanged(nameof(Valid));
            }
        }

        public SpecificationSides Side
        {
            get => m_Side;
            set
            {
                if (m_Side == value)
                {
                    return;
                }

                m_Side = value;
                OnPropertyChanged(nameof(Side));
            }
        }

        /// <summary>
        /// Split and Transform yield the item's Value, and every other type yields -1; e.g. a Split
        /// item with Value 0.3 gives 0.3, while any other type with the same Value gives -1.
        /// </summary>
        public double Coefficient => AllocationType == AllocationType.Split || AllocationType == AllocationType.Transform ? Value : -1;
    }
}
