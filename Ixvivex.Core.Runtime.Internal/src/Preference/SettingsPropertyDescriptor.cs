/*
 * Presents one SettingsPropertyValue of a SettingsBase as a preference property descriptor; values
 * come from the wrapped SettingsPropertyValue, and application-scoped settings are read-only.
 */
using System;
using System.Configuration;
using Ixvivex.Core.Runtime.Preference;

namespace Ixvivex.Core.Runtime.Internal.Preference
{
	internal class SettingsPropertyDescriptor : PreferencePropertyDescriptor
	{
		private readonly SettingsProperty m_SettingsProperty;
		private readonly SettingsPropertyValue m_Value;
		private readonly SettingsBase m_Base;

		/// <summary>
		/// <see cref="PreferencePropertyDescriptor(IPreferencePageElement,object,IPreferenceStore)"/>
		/// </summary>
		public SettingsPropertyDescriptor(
			SettingsPropertyValue value,
			IPreferenceStore store,
			SettingsBase settingsBase,
			IPreferencePageElement element)
			: base(element, settingsBase, store)
		{
			m_Value = value;
			m_SettingsProperty = value.Property;
			m_Base = settingsBase;
		}

		public override Type ComponentType
		{
			get { return m_Base.GetType(); }
		}

		public override object GetValue(object component)
		{
			return m_Value.PropertyValue;
		}

		public override bool IsReadOnly
		{
			get { return m_SettingsProperty.Attributes.ContainsKey(typeof(ApplicationScopedSettingAttribute)); }
		}

		public override Type PropertyType
		{
			get { return m_SettingsProperty.PropertyType; }
		}

		public override void SetValue(object component, object value)
		{
			// A read-only setting returns silently, without a change event.
			if (IsReadOnly)
				return;

			// Updates both the wrapped property value and the SettingsBase entry keyed by the
			// descriptor's Name, so both views agree.
			m_Value.PropertyValue = value;
			m_Base[Name] = value;
			OnValueChanged(component, EventArgs.Empty);
		}

		public override bool ShouldSerializeValue(object component)
		{
			// Setting PropertyValue marks it dirty, so a value changed through SetValue reports
			// that it should be serialized.
			return m_Value.IsDirty;
		}
	}
}
