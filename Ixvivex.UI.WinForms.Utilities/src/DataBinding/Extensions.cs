/*
 * Extension methods that replace or extend the filter of an ExtendingBindingSource.
 */
using System.Text;

namespace Ixvivex.UI.WinForms.Utilities.DataBinding
{
	public static class Extensions
	{
		public static void ApplyFilter(this ExtendingBindingSource bindingSource, string filter)
		{
			ApplyFilter(bindingSource, filter, false, Catenation.And);
		}

		public static void ApplyFilter(this ExtendingBindingSource bindingSource, string filter, bool append, Catenation catenation)
		{
			if (bindingSource.Filter == null || !append)
			{
				bindingSource.Filter = filter;
			}
			else
			{
				// If the new text already appears in the current filter, the filter is only
				// reapplied. Otherwise Name='a' appended with Or becomes Name='a' Or State='b',
				// which the case-insensitive parser accepts.
				if (!bindingSource.Filter.Contains(filter))
				{
					var sb = new StringBuilder();
					if (append)
					{
						var currentFilter = bindingSource.Filter;
						sb.Append(currentFilter);
						sb.Append(" " + catenation + " ");
					}
					bindingSource.RemoveFilter();
					sb.Append(filter);
					bindingSource.Filter = sb.ToString();
				}
				else
				{
					bindingSource.RefreshFilter();
				}
			}
		}
	}
}
