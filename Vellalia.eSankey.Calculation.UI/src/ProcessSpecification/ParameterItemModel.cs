using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    /// <summary>
    /// Represents a parameter item.
    /// </summary>
    public class ParameterItemModel : SpecificationItemModel<ParameterItem>
    {
        private string m_Name;
        private string m_Unit;
        private string m_Description;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterItemModel"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ParameterItemModel(ParameterItem item) : base(item)
        {
            m_Name = item.Name;
            m_Unit = item.Unit;
            m_Description = item.Description;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterItemModel"/> class.
        /// </summary>
        /// <param name="id">The variable id.</param>
        /// <param name="value">The value.</param>
        /// <param name="name">The name.</param>
        /// <param name="unit">The unit.</param>
        /// <param name="description">The description.</param>
        public ParameterItemModel(string id, double value, string name, string unit, string description)
            : base(id, value)
        {
            m_Name = name;
            m_Unit = unit;
            m_Description = description;
        }

        /// <summary>
        /// The name.
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set
            {
                // String equality is by value, so assigning identical text raises no
                // PropertyChanged. Unit and Description follow the same rule.
                if (m_Name == value)
                    return;
                m_Name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// The unit.
        /// </summary>
        public string Unit
        {
            get { return m_Unit; }
            set
            {
                if (m_Unit == value)
                    return;
                m_Unit = value;
                OnPropertyChanged("Unit");
            }
        }

        /// <summary>
        /// The description.
        /// </summary>
        public string Description
        {
            get { return m_Description; }
            set
            {
                if (m_Description == value)
                    return;
                m_Description = value;
                OnPropertyChanged("Description");
            }
        }
    }
}
