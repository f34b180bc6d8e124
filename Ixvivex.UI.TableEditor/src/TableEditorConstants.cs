using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.TableEditor
{
	/// <summary>
	/// Defines the definitions and value constants for the TableEditor extension.
	/// </summary>
	public static class TableEditorConstants
	{
		/// <summary>
		/// Id of the table editor factory.
		/// </summary>
		public const string TableEditorFactory = "ixvivex.ui.tableEditor.tableFactory";

		/// <summary>
		/// Defines well known bundle ids.
		/// </summary>
		public static class Bundles
		{
			/// <summary>
			/// The default public API provider Bundle.
			/// </summary>
			public const string API = "ixvivex.ui.tableEditor";

			/// <summary>
			/// The internal provider Bundle.
			/// </summary>
			public const string Internal = "ixvivex.ui.tableEditor.internal";
		}

		/// <summary>
		/// Defines well known extension ids.
		/// </summary>
		public static class Extensions
		{
			/// <summary>
			/// Id of the default <see cref="ITableEditor" /> Extension.
			/// </summary>
			public const string DefaultTableEditor = "ixvivex.ui.tableEditor.default";

			/// <summary>
			/// Id of the grouping <see cref="ITableEditor" /> Extension.
			/// </summary>
			public const string GroupingTableEditor = "ixvivex.ui.groupingTableEditor";

			/// <summary>
			/// Id of the default <see cref="TableEditorConfiguration" /> Extension.
			/// </summary>
			public const string DefaultTableEditorConfiguration = "ixvivex.ui.tableEditor.configuration.default";

			/// <summary>
			/// Defines well known columnType ids.
			/// </summary>
			public static class ColumnTypes
			{
				/// <summary>
				/// The id of the default <see cref="ITableEditorColumn" /> extension to display a string.
				/// </summary>
				public const string TextBoxColumnId = "ixvivex.ui.tableEditor.columnTypes.textBox";

				/// <summary>
				/// The id of the default <see cref="ITableEditorColumn" /> extension to display a bool as a checkbox.
				/// </summary>
				public const string CheckBoxColumnId = "ixvivex.ui.tableEditor.columnTypes.checkBox";

				/// <summary>
				/// The id of the default <see cref="ITableEditorColumn" /> extension to display an image.
				/// </summary>
				public const string ImageColumnId = "ixvivex.ui.tableEditor.columnTypes.image";
			}

			/// <summary>
			/// Defines well known tableEditor theme style ids.
			/// </summary>
			public static class StyleTypes
			{
				/// <summary>
				/// The id of the uneven <see cref="ITableEditorRowStyle" /> extension which is applied to each row with an uneven index.
				/// </summary>
				public const string UnevenRowStyleTypeId = "ixvivex.ui.tableEditor.rowStyleTypes.uneven";

				/// <summary>
				/// The id of the even <see cref="ITableEditorRowStyle" /> extension which is applied to each row with an even index.
				/// </summary>
				public const string EvenRowStyleTypeId = "ixvivex.ui.tableEditor.rowStyleTypes.even";

				/// <summary>
				/// The id of the selected <see cref="ITableEditorRowStyle" /> extension which is applied to each selected row.
				/// </summary>
				public const string SelectedRowStyleTypeId = "ixvivex.ui.tableEditor.rowStyleTypes.selected";

				/// <summary>
				/// The id of the selected <see cref="ITableEditorRowStyle" /> extension which is applied to each group selected row.
				/// </summary>
				public const string GroupSelectedRowStyleTypeId = "ixvivex.ui.tableEditor.rowStyleTypes.groupSelected";

				/// <summary>
				/// The id of the group <see cref="ITableEditorRowStyle" /> extension which is applied after a group.
				/// </summary>
				public const string GroupRowStyleTypeId = "ixvivex.ui.tableEditor.rowStyleTypes.group";

				/// <summary>
				/// The id of the selected <see cref="ITableEditorRowStyle" /> extension which is applied to each group item row.
				/// </summary>
				public const string GroupItemRowStyleTypeId = "ixvivex.ui.tableEditor.rowStyleTypes.groupItem";

				/// <summary>
				/// The id of the selected <see cref="ITableEditorRowStyle" /> extension which is applied to each row satisfying an expression.
				/// </summary>
				public const string ExpressionRowStyleTypeId = "ixvivex.ui.tableEditor.rowStyleTypes.expression";
			}
		}

		/// <summary>
		/// Defines parameters that are needed for all table editor row styles.
		/// </summary>
		public static class Parameters
		{
			/// <summary>
			/// The name of the parameter that holds a reference to the <see cref="System.Drawing.Graphics"/> device.
			/// </summary>
			public const string Graphics = "ixvivex.ui.tableEditor.parameters.graphics";

			/// <summary>
			/// The name of the parameter that holds a reference to the row bounds.
			/// </summary>
			public const string RowBounds = "ixvivex.ui.tableEditor.parameters.rowBounds";

			/// <summary>
			/// The name of the parameter that holds information about the row is selected or not.
			/// </summary>
			public const string IsSelected = "ixvivex.ui.tableEditor.parameters.isSelected";

			/// <summary>
			/// The name of the parameter that holds information about the row index is even.
			/// </summary>
			public const string IsEven = "ixvivex.ui.tableEditor.parameters.isEven";

			/// <summary>
			/// The name of the parameter that holds the actual row index.
			/// </summary>
			public const string RowIndex = "ixvivex.ui.tableEditor.parameters.rowIndex";

			/// <summary>
			/// The name of the parameter that holds information about the row is a group row or not.
			/// </summary>
			public const string IsGroupRow = "ixvivex.ui.tableEditor.parameters.isGroupRow";

			/// <summary>
			/// The name of the parameter that holds a reference to the grouping table editor.
			/// </summary>
			public const string GroupingGridView = "ixvivex.ui.tableEditor.parameters.groupingGridView";

			/// <summary>
			/// The name of the parameter that holds a reference to the data bound item.
			/// </summary>
			public const string DataBoundItem = "ixvivex.ui.tableEditor.parameters.dataBoundItem";
		}
		/// <summary>
		/// Defines constants for extension points.
		/// </summary>
		public static class Points
		{
			/// <summary>
			/// Identifies that an extension implements an <see cref="ITableEditorColumn" />.
			/// </summary>
			public const string ColumnTypes = "ixvivex.ui.tableEditor.columnTypes";

			/// <summary>
			/// Identifies that an extension implements an <see cref="ITableEditor" />.
			/// </summary>
			public const string Implementations = "ixvivex.ui.tableEditors";

			/// <summary>
			/// Identifies that an extension implements an <see cref="TableEditorConfiguration" />.
			/// </summary>
			public const string Configurations = "ixvivex.ui.tableEditor.configurations";

			/// <summary>
			/// Id of the extension point for <see cref="TableEditorThemeConfiguration"/>.
			/// </summary>
			public const string Themes = "ixvivex.ui.tableEditor.themes";

			/// <summary>
			/// Identifies that an extension implements an <see cref="TableEditorRowStyle" />.
			/// </summary>
			public const string RowStyleTypes = "ixvivex.ui.tableEditor.style.rows";
		}

	}
}
