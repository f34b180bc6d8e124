using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items;
using Vellalia.eSankey.Calculation.DomainModel.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    /// <summary>
    /// View model for one input or output of a process specification, holding its entry, unit,
    /// alias, cell settings and editable component and property lists, and raising change
    /// notifications for each.
    /// </summary>
    public class InOutItemModel : SpecificationItemModel<InOutItem>
    {
        private EntryId m_EntryId;
        private string m_Unit;
        private string m_Alias;
        private bool m_MaterialLoss;
        private InOutCellType m_CellType;
        private string m_CellExpression;
        private ArrowId m_LinkGroupId;
        private BindingList<ComponentItemModel> m_Components;
        private BindingList<PropertyItemModel> m_Properties;

        /// <summary>
        /// Initializes a new instance of the <see cref="InOutItemModel"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public InOutItemModel(InOutItem item)
            : base(item)
        {
            m_EntryId = item.EntryId;
            m_Unit = item.Unit;
            m_Alias = item.Alias;
            m_MaterialLoss = item.MaterialLoss;
            m_CellType = item.CellType;
            m_CellExpression = item.CellExpression;
            m_LinkGroupId = item.LinkGroupId;

            // A missing component collection yields an empty list, so the Components property is
            // never null. Each component is copied into a new view model, and edits to the list do
            // not reach the item.
            m_Components = item.Components == null
                               ? new BindingList<ComponentItemModel>()
                               : new BindingList<ComponentItemModel>(
                                     item.Components.Select(c => new ComponentItemModel(c.Id, c.Value)).ToList());

            // Properties follow the same rule as components: null becomes an empty list, otherwise
            // each entry is copied.
            m_Properties = item.Properties == null
                               ? new BindingList<PropertyItemModel>()
                               : new BindingList<PropertyItemModel>(
                                     item.Properties.Select(c => new PropertyItemModel(c.Id, c.Value)).ToList());

            // Any add, remove or reset in the list marks the model as changed and notifies
            // bindings on the whole Components property, because the list has no setter that could
            // raise it.
            m_Components.ListChanged += (sender, args) =>
            {
                Changed = true;
                OnPropertyChanged("Components");
            };
            // Same notification for the property list, so bindings and the changed flag follow
            // edits made through the Properties list.
            m_Properties.ListChanged += (sender, args) =>
            {
                Changed = true;
                OnPropertyChanged("Properties");
            };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InOutItemModel"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="entryId">The entry id.</param>
        /// <param name="value">The value.</param>
        /// <param name="unit">The unit.</param>
        /// <param name="alias">The alias.</param>
        /// <param name="materialLoss">if set to <c>true</c> [material loss].</param>
        /// <param name="cellType">Type of the cell.</param>
        /// <param name="cellExpression">The cell expression.</param>
        /// <param name="linkGroupId">The link group id.</param>
        /// <param name="components">The components.</param>
        /// <param name="properties">The properties.</param>
        public InOutItemModel(
            string id, EntryId entryId, double value, string unit, string alias, bool materialLoss,
            InOutCellType cellType, string cellExpression, ArrowId linkGroupId, ComponentItemModel[] components, PropertyItemModel[] properties)
            : base(id, Double.IsNaN(value) ? 0 : value)
        {
            m_EntryId = entryId;
            m_Unit = unit;
            m_Alias = alias;
            m_MaterialLoss = materialLoss;
            m_CellType = cellType;
            m_CellExpression = cellExpression;
            m_LinkGroupId = linkGroupId;
            m_Components = new BindingList<ComponentItemModel>(components.ToList());
            m_Properties = new BindingList<PropertyItemModel>(properties.ToList());

            // These handlers repeat those of the first constructor, so both construction paths
            // report list edits in the same way.
            m_Components.ListChanged += (sender, args) =>
            {
                Changed = true;
                OnPropertyChanged("Components");
            };
            m_Properties.ListChanged += (sender, args) =>
            {
                Changed = true;
                OnPropertyChanged("Properties");
            };
        }

        /// <summary>
        /// Gets or sets the entry id.
        /// </summary>
        /// <value>The entry id.</value>
        public EntryId EntryId
        {
            get { return m_EntryId; }
            set
            {
                // An equal value returns early and raises no notification. EntryId and the other
                // properties below compare with ==, which for the id types depends on their
                // operator definitions.
                if (m_EntryId == value)
                    return;
                m_EntryId = value;
                OnPropertyChanged("EntryId");
            }
        }

        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        /// <value>The unit.</value>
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
        /// Gets or sets the alias.
        /// </summary>
        /// <value>The alias.</value>
        public string Alias
        {
            get { return m_Alias; }
            set
            {
                if (m_Alias == value)
                    return;
                m_Alias = value;
                OnPropertyChanged("Alias");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [material loss].
        /// </summary>
        /// <value><c>true</c> if [material loss]; otherwise, <c>false</c>.</value>
        public bool MaterialLoss
        {
            get { return m_MaterialLoss; }
            set
            {
                if (m_MaterialLoss == value)
                    return;
                m_MaterialLoss = value;
                OnPropertyChanged("MaterialLoss");
            }
        }

        /// <summary>
        /// Gets or sets the type of the cell.
        /// </summary>
        /// <value>The type of the cell.</value>
        public InOutCellType CellType
        {
            get { return m_CellType; }
            set
            {
                if (m_CellType == value)
                    return;
                m_CellType = value;
                OnPropertyChanged("CellType");
            }
        }

        /// <summary>
        /// Gets or sets the cell expression.
        /// </summary>
        /// <value>The cell expression.</value>
        public string CellExpression
        {
            get { return m_CellExpression; }
            set
            {
                if (m_CellExpression == value)
                    return;
                m_CellExpression = value;
                OnPropertyChanged("CellExpression");
            }
        }

        /// <summary>
        /// Gets or sets the link group id.
        /// </summary>
        /// <value>The link group id.</value>
        public ArrowId LinkGroupId
        {
            get { return m_LinkGroupId; }
            set
            {
                if (m_LinkGroupId == value)
                    return;
                m_LinkGroupId = value;
                OnPropertyChanged("LinkGroupId");
            }
        }

        /// <summary>
        /// Gets the components.
        /// </summary>
        /// <value>The components.</value>
        public IList<ComponentItemModel> Components
        {
            // There is no setter. The list instance stays fixed for the lifetime of the model, so
            // the ListChanged handlers attached in the constructor keep working.
            get { return m_Components; }
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <value>The properties.</value>
        public IList<PropertyItemModel> Properties
        {
            get { return m_Properties; }
        }
    }
}
