namespace Ixvivex.UI.WinForms.DataBinding.PropertyFilters
{
  #region Using Directives

  using System;
  using System.ComponentModel;

  using Core.Runtime.Filters;
  using Core.Runtime.UndoRedo;

  #endregion

  /// <summary>
  /// Matches a property by exact Name and can replace it with a renamed descriptor that, if asked
  /// to, records edits as undoable transactions.
  /// </summary>
  public class NameFilter : IFilter<PropertyDescriptor>, IPropertyDescriptorProvidingFilter
  {
    private readonly string m_DisplayName;
    private readonly IUndoRedoManager m_UndoRedoManager;
    private readonly string m_Name;
    /// <summary>
    /// The initializer is always overwritten by the constructor argument.
    /// </summary>
    private readonly bool m_StartUndoTransaction = true;

    public NameFilter(string name, string displayName, IUndoRedoManager undoRedoManager, bool startUndoTransaction)
    {
      m_Name = name;
      m_DisplayName = displayName;
      m_UndoRedoManager = undoRedoManager;
      m_StartUndoTransaction = startUndoTransaction;
    }

    public string DisplayName
    {
      get { return m_DisplayName; }
    }

    public string Name
    {
      get { return m_Name; }
    }

    #region IFilter members

    public bool CanFilter(Type type)
    {
      return type == typeof (PropertyDescriptor);
    }

    public bool MeetsCriteria(PropertyDescriptor obj)
    {
      return obj.Name == Name;
    }

    #endregion

    #region IPropertyDescriptorProvidingFilter members

    public PropertyDescriptor GetCustomDescriptor(PropertyDescriptor input)
    {
      // Without a display name the input descriptor is returned unchanged. With one it is
      // renamed, recording edits as undoable transactions only when asked to.
      if (!string.IsNullOrEmpty(DisplayName))
      {
        if (m_StartUndoTransaction)
        {
          // Throws ArgumentNullException here if no undo manager was given.
          return new UndoRedoDisplayNamePropertyDescriptor(Name, DisplayName, input, m_UndoRedoManager);
        }
        return new DisplayNamePropertyDescriptor(Name, DisplayName, input);
      }

      return input;
    }

    #endregion
  }
}
