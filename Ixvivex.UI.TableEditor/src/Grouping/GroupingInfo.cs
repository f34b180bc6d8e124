/*
 * Base for strategies that map a row to its group value. Subclasses supply the value and cloning,
 * while the defaults match names through ToString and format the group label.
 */
using System;
using System.ComponentModel;

namespace Ixvivex.UI.TableEditor.Grouping
{
	using Internal.Grouping;

	public abstract class GroupingInfo : ICloneable
	{
		public abstract object GetGroupValue(object row);

		public abstract object Clone();

		public virtual bool IsProperty(PropertyDescriptor p)
		{
			return false;
		}

		public virtual bool IsProperty(string name)
		{
			return name == this.ToString();
		}

		// Add an implicit cast from a PropertyDescriptor directly to a GroupingInfo
		public static implicit operator GroupingInfo(PropertyDescriptor p)
		{
			return new PropertyGrouper(p);
		}

		public virtual void SetDisplayValues(GroupDisplayEventArgs e)
		{
			var o = e.Value;
			// A null group value is shown as the text <Null>.
			e.DisplayValue = o == null ? "<Null>" : o.ToString();
		}
		
	}
}
