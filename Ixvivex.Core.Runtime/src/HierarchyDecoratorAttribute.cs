/*
 * Placed on a property to show that property's value as children of the owning object in a
 * hierarchy. The PropertyInfo must be supplied once through IConfigurable<PropertyInfo>.Configure
 * before other members work, and DecoratedType is the property's declaring type. An enumerable
 * value supplies the children directly, and any other value becomes a single child. The child
 * members are virtual so subclasses can change them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace Ixvivex.Core.Runtime {
	[SuppressMessage("Microsoft.Performance", "CA1813:AvoidUnsealedAttributes", 
		Justification = "Inheritance allowed and used.")]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	[CodeAnalysis.Experimental("Needs refactoring and rethinking.")]
	public class HierarchyDecoratorAttribute : Attribute, IHierarchyDecorator, IConfigurable<PropertyInfo> {

		#region Fields

		/// <summary>
		/// Null until Configure runs. Members that read it fail before then.
		/// </summary>
		private PropertyInfo m_Property;
		private string m_Id;

		#endregion Fields

		#region Constructor

		public HierarchyDecoratorAttribute(string id) {
			m_Id = id;
		}

		#endregion Constructor

		#region Properties
		[Browsable(false)]
		protected PropertyInfo Property {
			get { return m_Property; }
			set { m_Property = value; }
		}

		#endregion Properties

		#region IHierarchyDecorator Implementation

		[Browsable(false)]
		public Type DecoratedType {
			get { return Property.DeclaringType; }
		}

		public virtual bool CanDecorate(object decorated) {
			// Instances of subclasses of the declaring type are accepted. A null decorated object
			// throws from GetType.
			return DecoratedType.IsAssignableFrom(decorated.GetType());
		}

		public virtual IEnumerable GetChildren(object decorated) {

			// Unlike HasChildren, CanDecorate is not checked here.
			object enumerable = Property.GetValue(decorated, null);
			var enumerableObject = enumerable as IEnumerable;
			if (enumerableObject != null) {
				return enumerableObject;
			}
			// A null value also lands here, giving a one-element list that holds null. A string is
			// IEnumerable, so "ab" yields the children 'a' and 'b'.
			return new ArrayList { enumerable };
		}

		public virtual bool HasChildren(object decorated) {
			if (!CanDecorate(decorated)) {
				throw new InvalidOperationException("CanDecorate should be called by HierarchyDecoratorService before calling HasChildren.");
			}
			
			object enumerable = Property.GetValue(decorated, null);

			// An empty enumerable gives false, a non-null non-enumerable value gives true, and
			// null gives false.
			if (enumerable is IEnumerable) {

				// Only the first MoveNext is needed to tell empty from non-empty.
				if ((enumerable as IEnumerable).GetEnumerator().MoveNext()) {
					return true;
				}
				return false;
			}

			if (enumerable != null) {
				return true;
			}

			return false;
		}

		[Browsable(false)]
		public string Id {
			get { return m_Id; }
		}

		#endregion IHierarchyDecorator Implementation

		#region IConfigurable<PropertyInfo> Implementation

		[SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes",
			Justification = "By Design")]
		void IConfigurable<PropertyInfo>.Configure(PropertyInfo cfg) {

			if (cfg == null) {
				throw new ArgumentNullException("cfg");
			}

			if (Property == null) {
				Property = cfg;
				return;
			}

			throw new WriteOnceViolatedException("Property");
		}	
	
	#endregion IConfigurable<PropertyInfo> Implementation
	}
}
