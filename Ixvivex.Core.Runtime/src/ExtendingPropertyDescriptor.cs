/*
 * Wraps an IExtendingProperty so the component model can treat it like an ordinary property.
 * Reading and writing values, the component type, the read-only flag and the property type all
 * pass straight through to the wrapped property, and a write also raises the descriptor's
 * value-changed notification. Reset is not offered, and no value is reported as needing
 * serialization.
 */
using System;
using System.ComponentModel;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime {

	[Stable("Quite.")]
	public class ExtendingPropertyDescriptor : PropertyDescriptor {

		#region Fields

		private readonly IExtendingProperty m_ExtendingProperty;

		#endregion Fields

		#region Constructor

		/// <summary>
		/// The wrapped property's Name and Attributes become this descriptor's name and attributes,
		/// so they are fixed at construction.
		/// </summary>
		public ExtendingPropertyDescriptor(IExtendingProperty extendingProperty)
			: base (extendingProperty.Name, extendingProperty.Attributes) {

			if (extendingProperty == null) {
				throw new ArgumentNullException("extendingProperty");
			}

			m_ExtendingProperty = extendingProperty;
		}

		#endregion Constructor

		#region PropertyDescriptor OVERRIDES

		public override object GetValue(object component) {
			return m_ExtendingProperty.GetValue(component);
		}

		public override void SetValue(object component, object value) {
			m_ExtendingProperty.SetValue(component, value);
			// Raised after the write, so value-changed handlers read the new value from the
			// component.
			OnValueChanged(component, EventArgs.Empty);
		}

		public override Type ComponentType {
			// The component type is the type the property extends, not the property's own value
			// type.
			get { return m_ExtendingProperty.ExtendedType; }
		}

		public override bool IsReadOnly {
			get { return m_ExtendingProperty.IsReadOnly;  }
		}

		public override Type PropertyType {
			get { return m_ExtendingProperty.PropertyType; }
		}

		/// <summary>Always false.</summary>
		public override bool CanResetValue(object component) {
			return false;
		}

		/// <summary>Throws exception.</summary>
		public override void ResetValue(object component) {
			throw new NotSupportedException();
		}

		/// <summary>Always false.</summary>
		public override bool ShouldSerializeValue(object component) {
			return false;
		}

		#endregion PropertyDescriptor OVERRIDES
	}
}
