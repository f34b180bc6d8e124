using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.WinForms.Utilities.DataBinding
{

	/// <summary>
	/// Represents a strongly typed collection that provides additional change notifications.
	/// </summary>
	/// <remarks>
	/// Currently used for extending properties.
	/// </remarks>
	[Experimental("Needs tests and review")]
    [SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
    [SuppressMessage("Microsoft.Design", "CA1039:ListsAreStronglyTyped")]
	public class ExtendingBindingSource : DefaultBindingSource
	{
        /// <summary>
        /// Gets the property descriptors the binding source exposes to clients as the
        /// available properties that the data source can bind to.
        /// </summary>
        /// <returns>A <see cref="PropertyDescriptorCollection"/> containing default
        /// properties that the data source exposes.</returns>
        public PropertyDescriptorCollection Properties { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether items can be added to the list using the new UI.
        /// </summary>
        /// <returns>
        /// Always <see langword="false"></see>.
        /// </returns>
        public override bool AllowNew
        {
            // Always false and assignments are ignored, so AddNew on this source throws.
            get
            {
                return false;
            }
            set
            {
                // Intentionally left blank
            }
        }

        public ExtendingBindingSource(Type itemType, IExtendingPropertyService extendingPropertyService)
			: this(new List<object>(), itemType, extendingPropertyService)
		{
		}

		/// <summary>
		/// values is wrapped by the inner list, not copied, and must be a List&lt;object&gt; or
		/// object[] for sorting. Item type and service are assigned first because GetProperties
		/// reads them; the list receives this source so filters and Find resolve names through
		/// Properties.
		/// </summary>
		public ExtendingBindingSource(IList<object> values, Type itemType, IExtendingPropertyService extendingPropertyService)
		{
			m_ItemType = itemType;
			m_ExtendingPropertyService = extendingPropertyService;
			m_InnerBindingList = new ExtendingBindingList<object>(values, this);

			DataSource = m_InnerBindingList;
            Properties = GetProperties();
		}

        /// <summary>
        /// listAccessors is ignored: every caller gets the same collection of item-type and
        /// extending properties.
        /// </summary>
        public override PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return Properties;
        }

        /// <summary>
        /// Regular properties of the item type come first, then one descriptor per extending
        /// property. Computed once in the constructor, so extending properties registered later are
        /// not seen.
        /// </summary>
        protected PropertyDescriptorCollection GetProperties()
        {
            var properties = new List<PropertyDescriptor>();
            properties.AddRange(Utils.GetAllProperties(m_ItemType));

            IExtendingProperty[] extendingProperties;
            if (m_ExtendingPropertyService.TryGetExtendingProperties(m_ItemType, out extendingProperties))
            {
                foreach (var property in extendingProperties)
                {
                    properties.Add(new ExtendingPropertyDescriptor(property));
                }
            }

            return new PropertyDescriptorCollection(properties.ToArray());
        }

        /// <summary>
        /// Items are added one by one, each raising its own change notification; while filtered,
        /// only matching items become visible.
        /// </summary>
        public void AddRange<T>(IEnumerable<T> items)
		{
			foreach (var item in items)
			{
				Add(item);
			}
		}

		/// <summary>
		/// Applies the current filter to the collection.
		/// </summary>
		/// <remarks>
		/// Use this method after you have added items dynamically to the
		/// collection.
		/// </remarks>
		public void RefreshFilter()
		{
			m_InnerBindingList.RefreshFilter();
		}

		/// <summary>
		/// Gets a value indicating whether the underlying list supports notifications when the list changes,
		/// either because an item was added or removed, or because an item changed.
		/// </summary>
		/// <returns>
		/// true if the underlying list supports notifications when the list changes; otherwise, false.
		/// </returns>
		public override bool SupportsChangeNotification
		{
			get
			{
				return true;
			}
		}

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }

		#region member

		private readonly Type m_ItemType;
        private readonly IExtendingPropertyService m_ExtendingPropertyService;
		private readonly ExtendingBindingList<object> m_InnerBindingList;

		#endregion

	}
}
