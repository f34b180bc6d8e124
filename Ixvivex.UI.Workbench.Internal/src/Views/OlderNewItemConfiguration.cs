using System;
using System.Collections.Generic;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.Editors;
using Ixvivex.UI.Internal;
using Ixvivex.UI.Navigator;
using Ixvivex.UI.PropertyEditor;
using Ixvivex.UI.WinForms.Utilities;

namespace Ixvivex.UI.Workbench.Internal.Views
{
    /// <summary>
    /// Represents the configuration data of a new item.
    /// </summary>
    /// <remarks>
    /// The hashcode is based on the attributes " name" and "category"
    /// of this configuration.
    /// The tag is the <see cref="Data"/> property.
    /// </remarks>
    public class NewItemConfiguration
    {
        /// <summary>
        /// Id is a new Guid for each instance and takes no part in equality or hashing, so two
        /// configurations with different Ids but the same Category and Name are equal.
        /// </summary>
        public Guid Id = Guid.NewGuid();

        /// <summary>
        /// Gets the category this element belongs to.
        /// </summary>
        [IdentificationValue]
        public string Category { get; set; }

        /// <summary>
        /// Gets the name of this element.
        /// </summary>
        [IdentificationValue]
        public string Name { get; set; }

        /// <summary>
        /// Gets the data enapsulated by this item.
        /// </summary>
        public object Data { get; set; }

        #region Equality members 

        /// <summary>
        /// <para>
        /// Determines whether the specified <see cref="NewItemConfiguration"/> 
        /// is equal to the current <see cref="NewItemConfiguration"/>.
        /// The result of this method is based on the <see cref="Category"/> and <see cref="Name"/> properties values.
        /// </para>
        /// <para>
        /// This operation is useful since <see cref="NewItemConfiguration"/> objects are inserted 
        /// in a <see cref="System.Collections.Generic.HashSet{T}"/>.
        /// </para>
        /// </summary>
        /// <param name="otherConfiguration">The <see cref="NewItemConfiguration"/> to compare with the current <see cref="NewItemConfiguration"/>.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="NewItemConfiguration"/> is equal to 
        /// the current <see cref="NewItemConfiguration"/>; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(NewItemConfiguration otherConfiguration)
        {
            // A null argument is never equal, so a HashSet lookup with null finds nothing.
            if (ReferenceEquals(null, otherConfiguration)) return false;
            if (ReferenceEquals(this, otherConfiguration)) return true;
            // Static Equals treats two null values as equal, so items with null Category and null
            // Name all count as duplicates.
            return Equals(otherConfiguration.Category, Category) && Equals(otherConfiguration.Name, Name);
        }

        /// <summary>
        /// <para>
        /// Determines whether the specified <see cref="System.Object"/> is equal to the current <see cref="System.Object"/>.
        /// </para>
        /// <para>
        /// If the specified <see cref="System.Object"/> is <c>null</c> then the result of this method is <c>false</c>,
        /// if the specified <see cref="System.Object"/> is a <see cref="NewItemConfiguration"/>,
        /// then this method returns the result of the type specific Equal() method.
        /// </para>
        /// </summary>
        /// <param name="otherAsObject">The <see cref="System.Object"/> to compare with the current <see cref="System.Object"/>.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="System.Object"/> is equal to the current <see cref="System.Object"/>, <c>false</c> otherwise.
        /// </returns>
        public override bool Equals(object otherAsObject)
        {
            if (ReferenceEquals(null, otherAsObject)) return false;
            if (ReferenceEquals(this, otherAsObject)) return true;
            var otherConfiguration = otherAsObject as NewItemConfiguration;
            // Any object that is not a NewItemConfiguration gives false; a subclass instance is
            // compared by Category and Name only.
            return otherConfiguration != null && Equals(otherConfiguration);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="NewItemConfiguration"/>.</returns>
        public override int GetHashCode()
        {
            // Unchecked lets the multiply by 397 wrap around instead of throwing in a checked
            // build.
            unchecked
            {
                // Hashes the same two fields Equals compares and uses 0 for a null field, so
                // Category and Name both null give 0. Changing either field while the item sits in
                // a HashSet moves its hash and the set can no longer find it.
                return (((Category != null ? Category.GetHashCode() : 0)*397) ^
                        (Name != null ? Name.GetHashCode() : 0));
            }
        }
        #endregion
    }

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

    /// <summary>
    /// Represents a labeler class for a <see cref="NewItemConfiguration"/>.
    /// </summary>
    public class NewDialogLabler : LabelDecorator<NewItemConfiguration>
    {
        /// <summary>
        /// The item's Name is its label and its Category the description; the icons are the same
        /// for every item.
        /// </summary>
        protected override string GetName(NewItemConfiguration decorated)
        {
            return decorated.Name;
        }

        protected override string GetDescription(NewItemConfiguration decorated)
        {
            return decorated.Category;
        }

        protected override string GetIconId(NewItemConfiguration decorated)
        {
            return "defaulticons.page_white_code.png";
        }

        protected override string GetSelectedIconId(NewItemConfiguration decorated)
        {
            return "defaulticons.page_white_text.png";
        }

    }
}
