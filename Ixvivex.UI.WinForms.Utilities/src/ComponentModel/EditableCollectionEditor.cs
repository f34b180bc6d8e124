/*
 * Extends the WinForms collection editor with overridable hooks for the form title, extra layout
 * setup, vetoing the close, replacing the object shown in the item property grid and replacing the
 * types offered for new items. CreateCollectionForm builds the base form, takes the item property
 * grid from slot 5 of the form's first TableLayoutPanel, and subscribes to its selection change
 * and to the form's closing. It stores the form and grid in properties the hooks can read.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms;

namespace Ixvivex.UI.WinForms.Utilities.ComponentModel
{
    public class EditableCollectionEditor : CollectionEditor
    {
		public EditableCollectionEditor(Type type)
			: base(type)
		{
        }

		/// <summary>
        /// Gets the property grid used on the collection form while editing.
        /// </summary>
		/// <remarks>
		/// This is where the edited value can be observed. The object displayed
		/// is determined by the <see cref="HandlePropertyGridSelectionChanged"/> method.
		/// </remarks>
		protected PropertyGrid PropertyGrid { get; private set; }

        /// <summary>
        /// Gets the collection form currently being edited.
        /// </summary>
        protected CollectionEditor.CollectionForm Form { get; private set; }

		protected override CollectionForm CreateCollectionForm()
        {
            Form = base.CreateCollectionForm();

            var mainLayout = Form.Controls[0] as TableLayoutPanel;
            if (mainLayout != null)
            {
                // When slot 5 holds another control, PropertyGrid stays unset and no selection
                // hook is wired, but ConfigureCollectionFormContent still runs.
                if (mainLayout.Controls[5] is PropertyGrid)
                {
                    PropertyGrid = (PropertyGrid)mainLayout.Controls[5];
					PropertyGrid.SelectedObjectsChanged += OnPropertyGridSelectedObjectsChanged;
                }

                ConfigureCollectionFormContent(mainLayout);
            }

            var title = GetCollectionFormTitle();
            // A null or empty title from the hook keeps the text the base form set.
            if (!String.IsNullOrEmpty(title))
            {
                Form.Text = title;
            }

            Form.FormClosing += OnCollectionFormClosing;
            return Form;
        }

        protected virtual string GetCollectionFormTitle()
        {
            return string.Empty;
        }

        private void OnCollectionFormClosing(object sender, FormClosingEventArgs e)
        {
            // FormClosingEventArgs derives from CancelEventArgs, so setting Cancel in the hook
            // keeps the form open.
            HandleCollectionFormClosing(e);
          
        }

        protected virtual void HandleCollectionFormClosing(CancelEventArgs cancelEventArgs)
        {
        }

        private void OnPropertyGridSelectedObjectsChanged(object sender, EventArgs e)
        {
            var propertyDescriptor = PropertyGrid.SelectedObject as PropertyDescriptor;
            // Setting SelectedObject below raises this event again; that pass stops here unless
            // the hook itself returned a PropertyDescriptor.
            if (propertyDescriptor != null)
            {
                var value = propertyDescriptor.GetValue(Context.Instance);
                PropertyGrid.SelectedObject = HandlePropertyGridSelectionChanged(value);
            }
        }

        protected virtual object HandlePropertyGridSelectionChanged(object value)
        {
            return value;
        }

        protected virtual void ConfigureCollectionFormContent(TableLayoutPanel layout)
        {
        }

        public void RecreateNewItemTypes(object value)
        {
            // Uses reflection to write the array from CreateNewItemTypes into the base class's
            // non-public instance field newItemTypes.
            var newItemTypesFieldInfo = typeof(CollectionEditor).GetField("newItemTypes", BindingFlags.NonPublic | BindingFlags.Instance);
            var newItemTypes = CreateNewItemTypes(value);
            newItemTypesFieldInfo.SetValue(this, newItemTypes);
        }

        protected virtual Type[] CreateNewItemTypes(object value)
        {
            return Type.EmptyTypes;
        }
    }
}
