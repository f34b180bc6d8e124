using System.ComponentModel;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    /// <summary>
    /// Editable copy of one item of a specification: its id and value. Every change raises
    /// PropertyChanged and marks the model as changed.
    /// </summary>
    public abstract class SpecificationItemModel : INotifyPropertyChanged
    {
        private string m_Id;
        private double m_Value;

        protected SpecificationItemModel(string id, double value)
        {
            m_Id = id;
            m_Value = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Id
        {
            get => m_Id;
            set
            {
                if (m_Id == value)
                {
                    return;
                }
                m_Id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        public double Value
        {
            get => m_Value;
            set
            {
                if (m_Value.Equals(value))
                {
                    return;
                }
                m_Value = value;
                OnPropertyChanged(nameof(Value));
            }
        }

        /// <summary>
        /// True once the model was edited, and from the start for a model made without an item.
        /// </summary>
        public bool Changed { get; protected set; }

        protected void OnPropertyChanged(string propertyName)
        {
            Changed = true;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Item model that remembers the item it was copied from; an unchanged model hands that item
    /// back when the specification is saved.
    /// </summary>
    public abstract class SpecificationItemModel<T> : SpecificationItemModel where T : SpecificationItem
    {
        protected SpecificationItemModel(T item) : base(item.Id, item.Value)
        {
            Item = item;
        }

        protected SpecificationItemModel(string id, double value) : base(id, value)
        {
            Changed = true;
        }

        public T Item { get; }
    }
}
