/*
 * Serves as the base for property descriptors whose components may arrive wrapped in an
 * ObjectView<T>, and offers a helper that unwraps them.
 */
namespace Ixvivex.UI.WinForms.DataBinding
{
  #region Using Directives

  using System;
  using System.ComponentModel;

  using Equin.ApplicationFramework;

  #endregion

  public abstract class ObjectViewPropertyDescriptor : PropertyDescriptor
  {
    protected ObjectViewPropertyDescriptor(string name, Attribute[] attribs) :
      base(name, attribs)
    {
    }

    #region Non-Public Members

    /// <summary>
    /// Returns the wrapped Object for an ObjectView&lt;T&gt;. Any other argument is cast directly
    /// to T, which throws InvalidCastException when it is not a T.
    /// </summary>
    protected static T ExtractObject<T>(object o)
    {
      if (o is ObjectView<T>)
      {
        ObjectView<T> objectView = (ObjectView<T>) o;
        return objectView.Object;
      }
      return (T) o;
    }

    #endregion
  }
}
