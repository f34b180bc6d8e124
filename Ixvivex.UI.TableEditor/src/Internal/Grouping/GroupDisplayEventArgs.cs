using System.Drawing;

namespace Ixvivex.UI.TableEditor.Internal.Grouping
{
	using TableEditor.Grouping;

	/// <summary>
	/// Setting Cancel lets a handler stop the group row from being displayed.
	/// </summary>
	public class GroupDisplayEventArgs : System.ComponentModel.CancelEventArgs
	{
		readonly IGroupRow m_Row;

		public GroupingInfo GroupingInfo { get; private set; }

		public GroupDisplayEventArgs( IGroupRow row, GroupingInfo info )
		{
			// Value is read through to the row on each access, so the row must not be null.
			m_Row = row;
			this.GroupingInfo = info;
		}

		/// <summary>
		/// The value by which the rows are grouped. Obviously this property can't be modified. To modify the displayed value,
		/// use <see cref="DisplayValue"/> instead.
		/// </summary>
		public object Value { get { return m_Row.Value; } }
		/// <summary>
		/// The display value for the row.
		/// </summary>
		public string DisplayValue { get; set; }
		/// <summary>
		/// The heading of the group, which appears in the left most cell of the group row.
		/// </summary>
		public string Header { get; set; }
		/// <summary>
		/// The summary for the group, which appear in the cells behind the heading and under the corresponding column.
		/// </summary>
		public string Summary { get; set; }
		public Color BackColor { get; set; }
		public Color ForeColor { get; set; }
		public Font Font { get; set; }

		public bool Selected { get; set; }
	}
}
