/*
 * Wraps a property descriptor so that it can stand in a merged property list and gather extra
 * attributes. When constructed for a logical object, the component passed to each value accessor
 * must be an IGraphicalObject, and the call is forwarded to that object's LogicalElement.
 * Otherwise the component goes to the wrapped descriptor unchanged. The descriptor keeps its own
 * attribute collection, which starts as a copy of the wrapped one and can grow through
 * MergeAttributes. Type information and read-only state come from the wrapped descriptor.
 */
namespace Ixvivex.GraphMediator.UI
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;

  public class AttributesMergeablePropertyDescriptor : PropertyDescriptor
  {
    private readonly PropertyDescriptor m_WrappedDescriptor;
    private readonly bool m_IsLogicalObject;
    /// <summary>
    /// The Attributes override returns this field instead of the base collection. MergeAttributes
    /// replaces it as a whole and never edits it in place.
    /// </summary>
    private AttributeCollection m_Attributes;

    protected PropertyDescriptor WrappedDescriptor
    {
      get { return m_WrappedDescriptor; }
    }

    private bool IsLogicalObject
    {
      get { return m_IsLogicalObject; }
    }

    public AttributesMergeablePropertyDescriptor(PropertyDescriptor wrappedDescriptor, bool isLogicalObject)
      : base(wrappedDescriptor)
    {
      m_WrappedDescriptor = wrappedDescriptor;
      m_IsLogicalObject = isLogicalObject;
      InitializeAttributes();
    }

    /// <summary>
    /// Existing attributes keep their order and the new ones are appended, skipping any already
    /// present. Presence is tested with Attribute.Equals, so equal values count as duplicates,
    /// including repeats within the input. Example: existing [Browsable(true)] merged with
    /// [Browsable(true), Category("X")] gives [Browsable(true), Category("X")].
    /// </summary>
    public void MergeAttributes(Attribute[] attributes)
    {
      var attributesList = new Attribute[Attributes.Count];
      Attributes.CopyTo(attributesList, 0);
      var attributesArrayList = new List<Attribute>(attributesList);

      foreach (var attribute in attributes)
      {
        if (attributesArrayList.Contains(attribute) == false)
        {
          attributesArrayList.Add(attribute);
        }
      }

      attributesList = new Attribute[attributesArrayList.Count];
      attributesArrayList.CopyTo(attributesList, 0);

      m_Attributes = new AttributeCollection(attributesList);
    }

    public override AttributeCollection Attributes
    {
      get { return m_Attributes; }
    }

    /// <summary>
    /// Copies the wrapped descriptor's attributes into a fresh array, so this descriptor owns a
    /// collection that merges can replace.
    /// </summary>
    private void InitializeAttributes()
    {
      var attributesList = new Attribute[WrappedDescriptor.Attributes.Count];
      WrappedDescriptor.Attributes.CopyTo(attributesList, 0);
      m_Attributes = new AttributeCollection(attributesList);
    }

    public override bool CanResetValue(object component)
    {
      // In logical mode the cast throws if the component is not a graphical object. Each value
      // accessor below uses the same redirect to LogicalElement.
      if (IsLogicalObject)
      {
        var graphicalObject = (IGraphicalObject)component;
        return WrappedDescriptor.CanResetValue(graphicalObject.LogicalElement);
      }

      return WrappedDescriptor.CanResetValue(component);
    }

    public override object GetValue(object component)
    {
      if (IsLogicalObject)
      {
        var graphicalObject = (IGraphicalObject)component;
        return WrappedDescriptor.GetValue(graphicalObject.LogicalElement);
      }

      return WrappedDescriptor.GetValue(component);
    }

    public override void ResetValue(object component)
    {
      if (IsLogicalObject)
      {
        var graphicalObject = (IGraphicalObject)component;
        WrappedDescriptor.ResetValue(graphicalObject.LogicalElement);
      }
      else
      {
        WrappedDescriptor.ResetValue(component);
      }
    }

    public override void SetValue(object component, object value)
    {
      if (IsLogicalObject)
      {
        var graphicalObject = (IGraphicalObject)component;
        // For logical objects, any exception from the wrapped setter is caught and discarded, so
        // it never reaches the caller. The non-logical branch below lets exceptions propagate.
        try
        {
          WrappedDescriptor.SetValue(graphicalObject.LogicalElement, value);
        }
        catch (Exception)
        {
        }
      }
      else
      {
        WrappedDescriptor.SetValue(component, value);
      }
    }

    public override bool ShouldSerializeValue(object component)
    {
      if (IsLogicalObject)
      {
        var graphicalObject = (IGraphicalObject)component;
        return WrappedDescriptor.ShouldSerializeValue(graphicalObject.LogicalElement);
      }

      return WrappedDescriptor.ShouldSerializeValue(component);
    }

    /// <summary>
    /// Even in logical mode, where the component handed in is the graphical object, the type is the
    /// wrapped descriptor's.
    /// </summary>
    public override Type ComponentType
    {
      get { return WrappedDescriptor.ComponentType; }
    }

    public override bool IsReadOnly
    {
      get { return WrappedDescriptor.IsReadOnly; }
    }

    public override Type PropertyType
    {
      get { return WrappedDescriptor.PropertyType; }
    }
  }
}
