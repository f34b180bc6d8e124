using System;
using System.Windows.Forms;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.WinForms.Utilities.Controls
{
	public partial class BindingDropDownList : UserControl
	{
		public BindingDropDownList()
		{
			InitializeComponent();

            // Bindings added later default to writing back as soon as the bound ComboBox property
            // changes, not on validation. The loop only affects bindings present at this point.
            m_ComboBox.DataBindings.DefaultDataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
            foreach (var binding in m_ComboBox.DataBindings)
            {
                ((Binding)binding).ControlUpdateMode = ControlUpdateMode.OnPropertyChanged;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BindingDropDownList"/> class with
        /// the specified text of the label.
        /// </summary>
        /// <param name="listPropertyName">The new text of the label.</param>
        public BindingDropDownList(string listPropertyName)
            : this()
        {
            m_LabelName.Text = listPropertyName;
        }

        /// <summary>
        /// Gets or sets the text of the label.
        /// </summary>
        /// <value>
        /// The text of the label displayed in the drop down list.
        /// </value>
        public string Text
        {
            // This member hides Control.Text, so code holding the control as Control or
            // UserControl sets the control's own text, not the label.
            get
            {
                return m_LabelName.Text;
            }
            set
            {
                // null is stored as an empty string.
                m_LabelName.Text = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets the collection of data-binding objects for this <see cref="ComboBox"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="ControlBindingsCollection"/> containing 
        /// <see cref="Binding"/> objects used to bind the property of
        /// this control to a data source.
        /// </returns>
        public ControlBindingsCollection DataBindings
        {
            get
            {
                // Hides Control.DataBindings: bindings added here attach to the inner ComboBox,
                // whose selection change writes every binding back. Bindings added through a
                // base-class reference attach to the user control instead.
                return m_ComboBox.DataBindings;
            }
        }

        /// <summary>
        /// Gets or sets the data source for the drop down list.
        /// </summary>
        /// <value>
        /// The data source.
        /// </value>
        public object DataSource
        {
            get
            {
                return m_ComboBox.DataSource;
            }
            set
            {
                m_ComboBox.DataSource = value;
            }
        }

        /// <summary>
        /// Gets or sets the property to display for this <see cref="BindingDropDownList"/>.
        /// </summary>
        /// <value>
        /// One of the property names of the items contained in the <see cref="BindingDropDownList.DataSource"/> property,
        /// or an empty string ("") if no property-display member is set. The default is an empty string ("").
        /// </value>
        /// <exception cref="ArgumentException"> Setting  value  fails because the <see cref="BindingDropDownList.DataSource"/> property is set to another object that is not valid as a data source.</exception>
        public string DisplayMember
        {
            get
            {
                return m_ComboBox.DisplayMember;
            }
            set
            {
                // null becomes an empty string, meaning no display member.
                m_ComboBox.DisplayMember = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the property to use as the actual value for the items in the <see cref="BindingDropDownList"/>.
        /// </summary>
        /// <value>
        /// One of the property names of the items contained in the <see cref="BindingDropDownList.DataSource"/> property,
        /// or an empty string ("") if no property-value member is set. The default is an empty string ("").
        /// </value>
        /// <exception cref="ArgumentException"> Setting  value  fails because the <see cref="BindingDropDownList.DataSource"/> property is set to another object that is not valid as a data source.</exception>
        public string ValueMember
        {
            get
            {
                return m_ComboBox.ValueMember;
            }
            set
            {
                m_ComboBox.ValueMember = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets a collection representing the items contained in the <see cref="ComboBox"/>.
        /// </summary>
        /// <value>
        /// A <see cref="ComboBox.ObjectCollection"/> representing the items in the <see cref="ComboBox"/>.
        /// </value>
        public ComboBox.ObjectCollection Items
        {
            get
            {
                // While DataSource is set, the ComboBox does not allow this collection to be
                // modified.
                return m_ComboBox.Items;
            }
        }
    }
}
