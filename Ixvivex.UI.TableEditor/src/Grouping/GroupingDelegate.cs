namespace Ixvivex.UI.TableEditor.Grouping
{
	/// <summary>
	/// Returns the value by which a row is grouped.
	/// </summary>
	/// <param name="row">The row to be grouped.</param>
	/// <returns>The group value of the row.</returns>
	public delegate object GroupingDelegate( object row );
}
