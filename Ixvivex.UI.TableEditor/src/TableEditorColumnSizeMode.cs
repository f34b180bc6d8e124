namespace Ixvivex.UI.TableEditor
{
	/// <summary>
	/// Defines an enum for the possible column automatic sizing modes.
	/// </summary>
	public enum TableEditorColumnSizeMode
	{
		/// <summary>
		/// The column length is determined by the length of the header and all cells in the column.<br/>
		/// When using this mode in the CodeBased configuration specify AllCells in the XML configuration file.
		/// </summary>
		AllCells,

		/// <summary>
		/// The column length is determined by the length of the cells in the column.<br/>
		/// When using this mode in the CodeBased configuration specify AllCellsExceptHeader in the XML configuration file.
		/// </summary>
		AllCellsExceptHeader,

		/// <summary>
		/// The column length is determined by the length of the header.<br/>
		/// When using this mode in the CodeBased configuration specify ColumnHeader in the XML configuration file.
		/// </summary>
		ColumnHeader,

		/// <summary>
		/// The column length is determined by the length of the displayed header and all displayed cells in the column.<br/>
		/// When using this mode in the CodeBased configuration specify DisplayedCells in the XML configuration file.
		/// </summary>
		DisplayedCells,

		/// <summary>
		/// The column length is determined by the length of the displayed cells (excluding header cells) in the column.<br/>
		/// When using this mode in the CodeBased configuration specify DisplayedCellsExceptHeader in the XML configuration file.
		/// </summary>
		DisplayedCellsExceptHeader,

		/// <summary>
		/// The column width is automatically adjusted to fill the column area.<br/>
		/// When using this mode in the CodeBased configuration specify Fill in the XML configuration file.
		/// </summary>
		Fill,

		/// <summary>
		/// Disables automatic column sizing.<br/>
		/// When using this mode in the CodeBased configuration specify None in the XML configuration file.
		/// </summary>
		None,
		/// <summary>
		/// The standard autoSizeMode is used.<br/>
		/// When using this mode in the CodeBased configuration specify NotSet in the XML configuration file.
		/// </summary>
		NotSet
	}
}
