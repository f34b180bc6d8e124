/*
 * Presents one reflected property of a settings object as a preference property descriptor. The
 * component argument is not consulted: values are read from and written to the settings object
 * given at construction, and the property is read-only when it has no setter.
 */
using System;
using System.Reflection;
using Ixvivex.Core.Runtime.Preference;

namespace Ixvivex.Core.Runtime.Internal.Preference
{
	internal class ReflectionPropertyDescriptor : PreferencePropertyDescriptor
	{
		private readonly PropertyInfo m_PropertyInfo;
		private readonly object m_SettingsClass;

		/// <summary>
		/// <see cref="PreferencePropertyDescriptor(IPreferencePageElement,object,IPreferenceStore)"/>
		/// </summary>
		public ReflectionPropertyDescriptor(
			PropertyInfo propertyInfo,
			IPreferenceStore store,
			object settingsClass,
			IPreferencePageElement element)
			: base(element, settingsClass, store)
		{
			m_PropertyInfo = propertyInfo;
			m_SettingsClass = settingsClass;
		}

		public override Type ComponentType
		{
			get { return m_PropertyInfo.DeclaringType; }
		}

		public override object GetValue(object component)
		{
			return m_PropertyInfo.GetValue(m_SettingsClass, null);
		}

		public override bool IsReadOnly
		{
			get { return !m_PropertyInfo.CanWrite; }
		}

		public override Type PropertyType
		{
			get { return m_PropertyInfo.PropertyType; }
		}

		public override void SetValue(object component, object value)
		{
			if (m_PropertyInfo.CanWrite)
				m_PropertyInfo.SetValue(m_SettingsClass, value, null);

			// The change notification fires even when the property cannot be written and nothing
			// was set.
			OnValueChanged(m_SettingsClass, EventArgs.Empty);
		}
	}
}
