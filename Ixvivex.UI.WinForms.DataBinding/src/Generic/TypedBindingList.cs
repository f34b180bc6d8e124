namespace Ixvivex.UI.WinForms.DataBinding.Generic
{
  #region Using Directives

  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;

  #endregion

  /// <summary>
  /// Generic list wrapping the content and exposing the descriptor's properties to bound controls.
  /// </summary>
  public class TypedBindingList<T> : BindingList<T>, ITypedList
  {
    public TypedBindingList(ICustomTypeDescriptor typeDescriptor, string name, IList<T> content):
      base(content)
    {
      // Relays the content's own change events when it has them, in place of this list's own, so
      // each change is reported once; otherwise outside changes to content are not reported.
      IBindingList bindingList = content as IBindingList;
      if(bindingList != null)
      {
        bindingList.ListChanged += InnerListChanged;
        RaiseListChangedEvents = false;
      }
      TypeDescriptor = typeDescriptor;
      Name = name;
    }

    /// <summary>
    /// Used as the item property source for all list accessors.
    /// </summary>
    public ICustomTypeDescriptor TypeDescriptor { get; private set; }
    
    #region ITypedList members

    public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
    {
      return TypeDescriptor.GetProperties();
    }

    public string GetListName(PropertyDescriptor[] listAccessors)
    {
      return Name;
    }

    #endregion

    #region Non-Public Members

    public string Name { get; private set; }

    /// <summary>
    /// Re-raises inner changes from this list, with its arguments passed unchanged.
    /// </summary>
    private void InnerListChanged(object sender, ListChangedEventArgs e)
    {
      OnListChanged(e);
    }

    #endregion
  }
}
