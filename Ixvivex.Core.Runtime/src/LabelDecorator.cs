/*
 * Base class for label decorators over values of type T. The explicit ILabelDecorator members cast
 * the incoming object to T and forward it to protected virtual methods that subclasses override.
 * The defaults use ToString for the name, the runtime type's short and full names for the two
 * descriptions, and a fixed error icon id that is also used when the item is selected. The id is
 * set once through Configure.
 */
using System;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime {
	[ExtensionContract("ixvivex.core.runtime.labelDecorators")] 
	[Experimental("Needs review and reconsideration.")]
	public abstract class LabelDecorator<T> : ILabelDecorator, IConfigurable<string> {

		#region Fields

		private string m_Id;

		#endregion Fields

		#region Methods

		protected virtual bool CanDecorate(object decorated) {
			// Subtypes of T are accepted. A null decorated object throws from GetType.
			return typeof(T).IsAssignableFrom(decorated.GetType());
		}

		protected virtual string GetName(T decorated) {
			return decorated.ToString();
		}

		protected virtual string GetTypeDescription(T decorated) {
			return decorated.GetInstanceType().Name;
		}

		protected virtual string GetDescription(T decorated) {
			return decorated.GetInstanceType().FullName;
		}

		protected virtual string GetIconId(T decorated) {
			// Subclasses that do not override this method show this error icon id.
			return "defaulticons.error.png";
		}

		protected virtual string GetSelectedIconId(T decorated) {
			// Follows GetIconId, so overriding only GetIconId changes both icons.
			return GetIconId(decorated);
		}

		#endregion Methods

		#region ILabelDecorator Implementation

		public Type DecoratedType {
			get { return typeof (T); }
		}

		bool ILabelDecorator.CanDecorate(object decorated) {
			return CanDecorate(decorated);
		}

		string ILabelDecorator.GetName(object decorated) {
			// The cast throws InvalidCastException when the object is not a T, so CanDecorate
			// should be checked first.
			return GetName((T) decorated);
		}

		string ILabelDecorator.GetTypeDescription(object decorated) {
			return GetTypeDescription((T) decorated);
		}

		string ILabelDecorator.GetDescription(object decorated) {
			return GetDescription((T) decorated);
		}

		string ILabelDecorator.GetIconId(object decorated) {
			return GetIconId((T) decorated);
		}

		string ILabelDecorator.GetSelectedIconId(object decorated) {
			return GetSelectedIconId((T) decorated);
		}

		#endregion ILabelDecorator Implementation

		#region IIdentifiable<string> Implementation

		public string Id {
			get { return m_Id; }
		}

		#endregion IIdentifiable<string> Implementation

		#region IConfigurable<string> Implementation

		public virtual void Configure(string cfg) {
			// An empty id counts as unset: Configure("") leaves the id empty, so a later
			// Configure("x") is still accepted. Any call after a non-empty id throws.
			if (string.IsNullOrEmpty(m_Id)) {
				m_Id = cfg;
				return;
			}

			throw new WriteOnceViolatedException("m_Id");
		}

		#endregion IConfigurable<string> Implementation
	}
}
