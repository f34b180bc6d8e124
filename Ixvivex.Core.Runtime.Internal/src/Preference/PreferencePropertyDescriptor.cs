/*
 * Base for the property descriptors of preference pages; each describes one setting named by an
 * element's PropertyRef. Label, category and description come first from the element's own config.
 * Failing that, they come from attributes on a substitute property, found on a description type
 * that the settings class names through PreferenceDescriptionProviderAttribute. Failing that, the
 * PropertyDescriptor defaults apply. The converter, editor and attribute list come from the
 * substitute or from the defaults. Values cannot be reset or serialized, and every value change
 * saves the store.
 */
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.Core.Utilities;

using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Reflection;

// ReSharper disable once CheckNamespace
namespace Ixvivex.Core.Runtime.Internal.Preference
{
  internal abstract class PreferencePropertyDescriptor : PropertyDescriptor
  {
    protected PreferencePropertyDescriptor(IPreferencePageElement element, object settingsClass, IPreferenceStore store)
      : base(element.PropertyRef, null)
    {
      m_Element = element;
      m_Store = store;
      // The substitute is the description type's public property with the setting's name. It stays
      // null when the settings class lacks the attribute or the description type has no such
      // property.
      if (Utils.TryGetCustomAttribute<PreferenceDescriptionProviderAttribute>(settingsClass.GetType(), out var attribute, false))
      {
        m_DescriptorSubstitute = attribute.DescriptionType.GetProperty(element.PropertyRef);
      }
    }

    protected IPreferencePageElement Element
    {
      get { return m_Element; }
    }

    protected IPreferenceStore PreferenceStore
    {
      get { return m_Store; }
    }

    public override string Category
    {
      get
      {
        // The cache test uses IsNullOrEmpty, so an empty result is worked out again on the next
        // call.
        if (string.IsNullOrEmpty(m_Category))
        {
          if (m_Element.Categories.Count > 0)
          {
            // Categories is an ICollection with no indexer, so it is copied out to take its first
            // item; categories General and Advanced give General.
            var categories = new string[m_Element.Categories.Count];
            m_Element.Categories.CopyTo(categories,0);
            m_Category = categories[0];
          }
          else if(m_DescriptorSubstitute == null)
          {
            m_Category = base.Category;
          }
          else
          {
            m_Category = Utils.TryGetCustomAttribute<CategoryAttribute>(m_DescriptorSubstitute, out var attribute, false) ? string.Copy(attribute.Category) : base.Category;
          }
        }

        return m_Category;
      }
    }

    public override string Description
    {
      get
      {
        if (string.IsNullOrEmpty(m_Description))
        {
          if (!string.IsNullOrEmpty(m_Element.Description))
          {
            m_Description = m_Element.Description;
          }
          else if(m_DescriptorSubstitute == null)
          {
            m_Description = base.Description;
          }
          else
          {
            // Unlike Category and DisplayName, a substitute without a DescriptionAttribute yields
            // an empty string rather than the default value.
            m_Description = Utils.TryGetCustomAttribute<DescriptionAttribute>(m_DescriptorSubstitute, out var attribute, false) ? string.Copy(attribute.Description) : string.Empty;
          }
        }

        return m_Description;
      }
    }

    public override string DisplayName
    {
      get
      {
        if (string.IsNullOrEmpty(m_DisplayName))
        {
          if (!string.IsNullOrEmpty(m_Element.Name))
          {
            m_DisplayName = m_Element.Name;
          }
          else if (m_DescriptorSubstitute == null)
          {
            m_DisplayName = base.DisplayName;
          }
          else
          {
            m_DisplayName = Utils.TryGetCustomAttribute<DisplayNameAttribute>(m_DescriptorSubstitute, out var attribute, false) ? string.Copy(attribute.DisplayName) : base.DisplayName;
          }
        }

        return m_DisplayName;
      }
    }

    public override TypeConverter Converter
    {
      get
      {
        if (m_Converter == null)
        {
          if (m_DescriptorSubstitute == null)
          {
            m_Converter = base.Converter;
          }
          else
          {
            // The converter is created from the type name in the attribute. Type.GetType returns
            // null for a name it cannot resolve, and CreateInstance then throws.
            m_Converter = Utils.TryGetCustomAttribute<TypeConverterAttribute>(m_DescriptorSubstitute, out var attribute, false)
            ? (TypeConverter)Activator.CreateInstance(Type.GetType(attribute.ConverterTypeName)): base.Converter;
          }
        }

        return m_Converter;
      }
    }

    public override object GetEditor(Type editorBaseType)
    {
      // The result is not cached, so each call creates a new editor instance. With throwOnError
      // set, an editor type name that cannot be resolved throws a TypeLoadException.
      return m_DescriptorSubstitute == null || !Utils.TryGetCustomAttribute<EditorAttribute>(m_DescriptorSubstitute, out var attribute, false)
        ? base.GetEditor(editorBaseType)
        : Activator.CreateInstance(Type.GetType(attribute.EditorTypeName, true));
    }

    protected override Attribute[] AttributeArray
    {
      get
      {
        if (m_Attributes == null)
        {
          if (m_DescriptorSubstitute == null)
          {
            m_Attributes = base.AttributeArray;
          }
          else
          {
            // The substitute's attributes, including inherited ones, replace the default attribute
            // list entirely.
            var custom = m_DescriptorSubstitute.GetCustomAttributes(true);
            m_Attributes = custom.Cast<Attribute>().ToArray();
          }
        }

        return m_Attributes;
      }

      set { m_Attributes = value; }
    }

    /// <summary>
    /// Reset is not offered; ResetValue throws NotSupportedException if it is called anyway.
    /// </summary>
    public override bool CanResetValue(object component)
    {
      return false;
    }

    public override void ResetValue(object component)
    {
      throw new System.NotSupportedException();
    }

    /// <summary>
    /// Returning false marks the value as not differing from a default for consumers that ask.
    /// </summary>
    public override bool ShouldSerializeValue(object component)
    {
      return false;
    }

    protected override void  OnValueChanged(object component, EventArgs e)
    {
      base.OnValueChanged(component, e);
      // Runs after the base class notifies value-changed handlers, so each change is saved to the
      // store at once.
      m_Store.Save();
    }

    private string m_Category;
    private string m_Description;
    private string m_DisplayName;
    private TypeConverter m_Converter;
    private Attribute[] m_Attributes;
    
    private readonly IPreferencePageElement m_Element;
    private readonly IPreferenceStore m_Store;
    private readonly MemberInfo m_DescriptorSubstitute;
  }
}
