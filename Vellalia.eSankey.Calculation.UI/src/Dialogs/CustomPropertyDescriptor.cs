/*
 * Presents one CustomProperty to a property grid by routing each PropertyDescriptor member to that
 * stored object. GetValue and SetValue ignore the component the grid passes and always use the
 * stored property's Value. The descriptor's name comes from customProperty.Name, while the grid
 * shows DisplayName. Reset is never offered, ResetValue does nothing, and ShouldSerializeValue is
 * always false.
 */
using System;
using System.ComponentModel;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    /// <summary>
    /// Shows one CustomProperty of a property bag in a property grid: its name, category,
    /// description, type and value.
    /// </summary>
    public class CustomPropertyDescriptor : PropertyDescriptor
    {
        private readonly CustomProperty m_Property;

        public CustomPropertyDescriptor(ref CustomProperty customProperty, Attribute[] attributes)
            : base(customProperty.Name, attributes)
        {
            m_Property = customProperty;
        }

        public override string DisplayName => m_Property.DisplayName;

        public override string Category => m_Property.Category;

        public override string Description => m_Property.Description;

        public override Type ComponentType => typeof(CustomClass);

        public override bool IsReadOnly => m_Property.ReadOnly;

        public override Type PropertyType => m_Property.Type;

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            return m_Property.Value;
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            m_Property.Value = value;
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
