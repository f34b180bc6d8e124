using System;
using System.Collections.Generic;

using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.Workbench.Internal.Views
{
    /// <summary>
    /// This category represents a category of items that
    /// can be created from the new dialog.
    /// </summary>
    [LabelDecorator("newItemCategoryLabeler", "Name", "Name", 
        IconId = "defaulticons.folder.png", SelectedIconId = "defaulticons.folder.png")]
    internal class NewItemCategory
    {
        #region Fields
        private ICollection<NewItemConfiguration> m_NewItems;
        private string m_Name;
        #endregion Fields

        /// <summary>
        /// The list is kept by reference, not copied, so later changes the caller makes to it show
        /// up here. A null categoryName is accepted, and ToString then returns null.
        /// </summary>
        public NewItemCategory(string categoryName, List<NewItemConfiguration> newItems)
            : base()
        {
            if (newItems == null)
            {
                throw new ArgumentNullException("newItems");
            }
            m_Name = categoryName;
            m_NewItems = newItems;
        }

        [HierarchyDecorator("newItemCategory")]
        private ICollection<NewItemConfiguration> NewItems
        {
            get { return m_NewItems; }
        }

        // The name of the new category
        public string Name
        {
            get { return m_Name; }
        }

        /// <summary>
        /// <para>
        /// Returns a string that represents the current <see cref="NewItemCategory"/>.
        /// The result of this method is the <see cref="Name"/> of this <see cref="NewItemCategory"/>.
        /// </para>
        /// </summary>
        /// <returns>A string that represents the current <see cref="NewItemCategory"/>.</returns>
        public override string ToString()
        {
            return Name;
        }
    }
}
