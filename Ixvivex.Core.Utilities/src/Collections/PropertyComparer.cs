namespace Ixvivex.Core.Utilities.Collections {
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using Properties;

  /// <summary>
  /// This class implements a property comparer which does comparison based on a given property's <see cref="IComparable.CompareTo"/> method.
  /// </summary>
  /// <typeparam name="S">The stored object type.</typeparam>
  internal class PropertyComparer<S> : IComparer<S>
  {
    /// <summary>
    /// Descending is produced by negating the ascending result of the property value's own
    /// CompareTo.
    /// </summary>
    private PropertyDescriptor m_PropertyDesc;
    private ListSortDirection m_Direction;

    /// <summary>
    /// Instantiates a new <see cref="PropertyComparer{S}"/> instance.
    /// </summary>
    /// <param name="propertyDesc">The property descriptor which indicates the target property to perform comparisons on.</param>
    public PropertyComparer(PropertyDescriptor propertyDesc)
    {
      m_PropertyDesc = propertyDesc;
      m_Direction = ListSortDirection.Ascending;
    }

    /// <summary>
    /// Instantiates a new <see cref="PropertyComparer{S}"/> instance.
    /// </summary>
    /// <param name="propertyDesc">The property descriptor which indicates the target property to perform comparisons on.</param>
    /// <param name="direction">The direction in which the items shall be sorted.</param>
    public PropertyComparer(PropertyDescriptor propertyDesc, ListSortDirection direction)
    {
      m_PropertyDesc = propertyDesc;
      m_Direction = direction;
    }

    /// <summary>
    /// This method performs actual comparison.
    /// The comparison is based on the target property specified at construction time as <see cref="PropertyDescriptor">property descriptor</see> reference.
    /// </summary>
    /// <param name="x">The first object holding the values to compare.</param>
    /// <param name="y">The second object holding the values to compare.</param>
    /// <returns>
    /// <list type="">
    ///   <item><description><c>-1</c> if <paramref name="x"/> is less than <paramref name="y"/>, since the left item shall be put before the right one when ascending sort has been chosen.</description></item>
    ///   <item><description><c>1</c> if <paramref name="x"/> is greater than <paramref name="y"/>, since the left item shall be put after the right one when ascending sort has been chosen.</description></item>
    ///   <item><description><c>0</c> if <paramref name="x"/> is equal to <paramref name="y"/>, i.e. no change in sorting is required.</description></item>
    /// </list>
    /// </returns>
    public int Compare(S x, S y)
    {
      var xValue = m_PropertyDesc.GetValue(x);
      var yValue = m_PropertyDesc.GetValue(y);

      // consider nulls to be always less important than non-nulls
      if (xValue == null)
      {
        // Null values are handled before the direction flip, so they sort after non-null values in
        // both directions.
        return yValue == null ? 0 : 1;
      }
      else if (yValue == null)
      {
        return -1;
      }

      // let the stored object's IComparable interface deal with it 
      var xComparable = xValue as IComparable;
      var yComparable = yValue as IComparable;

      if (xComparable != null)
      {
        // Only x's value needs to implement IComparable. If y's value does not, null is passed to
        // CompareTo.
        var ret = xComparable.CompareTo(yComparable);
        if (m_Direction == ListSortDirection.Descending)
        {
          ret *= -1;
        }

        return ret;
      }

      // if we arrive here, the contained value isn't a comparable thing!
      throw new NotSupportedException(string.Format(Resources.TypeNotComparableFMT, m_PropertyDesc.Name));
    }
  }
}
