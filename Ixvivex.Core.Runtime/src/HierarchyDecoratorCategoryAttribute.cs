/*
 * A hierarchy decorator that groups a property under a named category node. Instead of the
 * property's items, its only child is a PropertyContentProvider that carries the value, the owner,
 * the property, the category name and the id. It always reports having children, even for a null
 * or empty value, and shows as its category name.
 */
using System;
using System.Collections;

namespace Ixvivex.Core.Runtime {
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	[CodeAnalysis.Experimental("Needs refactoring and rethinking.")]
	public sealed class HierarchyDecoratorCategoryAttribute : HierarchyDecoratorAttribute {

		#region Fields

		private string m_CategoryName;

		#endregion Fields

		#region Constructor

		public HierarchyDecoratorCategoryAttribute(string categoryName, string id)
			: base(id) {
			CategoryName = categoryName;
		}

		#endregion Constructor

		#region Properties

		public string CategoryName {
			get { return m_CategoryName; }
			// Private setter, so the name is set only by the constructor.
			private set { m_CategoryName = value; }
		}

		#endregion Properties

		#region HierarchyDecoratorAttribute OVERRIDES

		public override IEnumerable GetChildren(object decorated) {
			
			object value = Property.GetValue(decorated, null);
			// The value is passed as read, null included. CanDecorate is not checked here.
			var contentProvider = new PropertyContentProvider(value, decorated, Property, CategoryName, Id);
			return new object[] { contentProvider };
		}

		public override bool HasChildren(object decorated) {
			return true;
		}

		public override string ToString() {
			return CategoryName;
		}
		#endregion HierarchyDecoratorAttribute OVERRIDES
	}
}
