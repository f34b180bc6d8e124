/*
 * Wraps another property descriptor under a chosen name and display name, forwarding value access,
 * type information, read-only state, reset and serialization to it. NameFilter uses it to rename a
 * property, and UndoRedoDisplayNamePropertyDescriptor extends it.
 */
namespace Ixvivex.UI.WinForms.DataBinding.PropertyFilters
{
  #region Using Directives

  using System;
  using System.ComponentModel;

  #endregion

  internal class DisplayNamePropertyDescriptor : PropertyDescriptor
  {
    private readonly PropertyDescriptor m_BaseDescriptor;
    private readonly string m_DisplayName;

    #region Constructors

    /// <summary>
    /// The base is given null attributes, so attribute-driven values such as Description, Category
    /// and IsBrowsable come from this wrapper's empty attribute set, not from baseDescriptor. Name
    /// is also independent of baseDescriptor.Name.
    /// </summary>
    public DisplayNamePropertyDescriptor(string name, string displayName, PropertyDescriptor baseDescriptor) :
      base(name, null)
    {
      m_BaseDescriptor = baseDescriptor;
      m_DisplayName = displayName;
    }

    #endregion

    #region Overrides

    #region PropertyDescriptor members

    public override bool CanResetValue(object component)
    {
      return m_BaseDescriptor.CanResetValue(component);
    }

    /// <summary>
    /// This is the only member not forwarded; it overrides the attribute-based display name.
    /// </summary>
    public override string DisplayName
    {
      get { return m_DisplayName; }
    }

    public override Type ComponentType
    {
      get { return m_BaseDescriptor.ComponentType; }
    }

    /// <summary>
    /// Because values come from baseDescriptor, component must be of the kind baseDescriptor
    /// accepts.
    /// </summary>
    public override object GetValue(object component)
    {
      return m_BaseDescriptor.GetValue(component);
    }

    public override bool IsReadOnly
    {
      get { return m_BaseDescriptor.IsReadOnly; }
    }

    public override Type PropertyType
    {
      get { return m_BaseDescriptor.PropertyType; }
    }

    public override void ResetValue(object component)
    {
      m_BaseDescriptor.ResetValue(component);
    }

    /// <summary>
    /// Writes go straight to baseDescriptor. The undo-recording subclass overrides this to wrap the
    /// call in a transaction.
    /// </summary>
    public override void SetValue(object component, object value)
    {
      m_BaseDescriptor.SetValue(component, value);
    }

    public override bool ShouldSerializeValue(object component)
    {
      return m_BaseDescriptor.ShouldSerializeValue(component);
    }

    #endregion

    #endregion
  }
}
