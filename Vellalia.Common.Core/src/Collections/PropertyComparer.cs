using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vellalia.Common.Properties;

namespace Vellalia.Common.Core.Collections
{
    /// <summary>
    /// Compares two objects by the value of one of their properties.
    /// </summary>
    /// <typeparam name="S">The type of the compared objects.</typeparam>
    internal class PropertyComparer<S> : IComparer<S>
    {
        private PropertyDescriptor m_PropertyDesc;
        private ListSortDirection m_Direction;

        public PropertyComparer(PropertyDescriptor propertyDesc)
        {
            m_PropertyDesc = propertyDesc;
            m_Direction = ListSortDirection.Ascending;
        }

        public PropertyComparer(PropertyDescriptor propertyDesc, ListSortDirection direction)
        {
            m_PropertyDesc = propertyDesc;
            m_Direction = direction;
        }

        public int Compare(S x, S y)
        {
            object xValue = m_PropertyDesc.GetValue(x);
            object yValue = m_PropertyDesc.GetValue(y);

            // Null sorts after every value in both directions, because this early return is not
            // flipped for Descending. Two nulls compare as equal.
            if (xValue == null)
                return yValue == null ? 0 : 1;

            if (yValue == null)
                return -1;

            IComparable xComparable = xValue as IComparable;
            IComparable yComparable = yValue as IComparable;

            // Only the left value must be comparable; a right value that is not comparable is
            // passed to CompareTo as null.
            if (xComparable == null)
                throw new NotSupportedException(string.Format(Resources.TypeNotComparable, m_PropertyDesc.Name));

            int result = xComparable.CompareTo(yComparable);
            // Descending order is obtained by negating the ascending result.
            if (m_Direction == ListSortDirection.Descending)
                result *= -1;

            return result;
        }
    }
}
