using System.Windows.Forms;

namespace Ixvivex.UI.TableEditor
{
	/// <summary>
	/// Defines the interface for a column in the table editor.<br/>
	/// Implementation: <see cref="DataGridViewColumn" /> and <see cref="ITableEditorColumn" />
	/// </summary>
	public interface ITableEditorColumn
	{
		/// <summary>
		/// Gets the ID of the column type.
		/// </summary>
		string TypeId { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		string Name { get; set; }

		/// <summary>
		/// Gets or sets the header.
		/// </summary>
		/// <value>
		/// The header.
		/// </value>
		string HeaderText { get; set; }

		/// <summary>
		/// Gets or sets the property.
		/// </summary>
		/// <value>
		/// The property.
		/// </value>
		string PropertyRef { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [read only].
		/// </summary>
		/// <value>
		///   <c>true</c> if [read only]; otherwise, <c>false</c>.
		/// </value>
		bool ReadOnly { get; set; }

		/// <summary>
		/// Gets or sets the tool tip text.
		/// </summary>
		/// <value>
		/// The tool tip text.
		/// </value>
		string ToolTipText { get; set; }

		/// <summary>
		/// Gets or sets the automatic size mode.
		/// </summary>
		/// <value>
		/// The automatic size mode.
		/// </value>
		TableEditorColumnSizeMode AutoSizeMode { get; set; }
	}
}
