/*
 * Groups rows by the value one PropertyDescriptor reads from each row. ToString returns the
 * property name, so the inherited string IsProperty matches that name.
 */
using System;
using System.ComponentModel;
using Ixvivex.UI.TableEditor.Grouping;

namespace Ixvivex.UI.TableEditor.Grouping
{
	/// <summary>
	/// This class stores a PropertyDescriptor to be used in grouping rows.
	/// </summary>
	public class PropertyGrouper : GroupingInfo
	{
		readonly PropertyDescriptor m_Property;

		public PropertyGrouper(PropertyDescriptor property)
		{
			// Rejecting null here means GetGroupValue, IsProperty and ToString never dereference a
			// null descriptor.
			if (property == null)
				throw new ArgumentNullException();

			m_Property = property;
		}

		public override object GetGroupValue(object row)
		{
			return m_Property.GetValue(row);
		}

		public override object Clone()
		{
			return new PropertyGrouper(m_Property);
		}

		public override bool IsProperty(PropertyDescriptor p)
		{
			return m_Property.Equals(p);
		}

		public override string ToString()
		{
			return m_Property.Name;
		}
	}
}
