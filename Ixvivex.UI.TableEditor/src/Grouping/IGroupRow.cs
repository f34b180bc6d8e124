namespace Ixvivex.UI.TableEditor.Grouping
{
	/// <summary>
	/// Index and Count refer to the filtered view, so they change whenever filtering changes.
	/// </summary>
	public interface IGroupRow
	{
		/// <summary>
		/// Index of first row of this group in the filtered view.
		/// </summary>
		int Index { get; }
		/// <summary>
		/// Value of group.
		/// </summary>
		object Value { get; }
		/// <summary>
		/// Number of rows in this group.
		/// </summary>
		int Count { get; }
		/// <summary>
		/// All rows in group. This is not in an order-by the order of the rows as presented in the grid.
		/// </summary>
		object[] Rows { get; }
	}
}
