namespace Ixvivex.UI.TableEditor
{
	/// <summary>
	/// Defines the interface for a factory that creates all kinds of table editors.
	/// </summary>
	public interface ITableEditorFactory
	{
		/// <summary>
		/// Creates a table editor.
		/// </summary>
		/// <typeparam name="T">The table editor type.</typeparam>
		/// <returns>Returns an instance of the table editor.</returns>
		T CreateTableEditor<T>()
			where T : ITableEditor;

		/// <summary>
		/// Creates the table editor.
		/// </summary>
		/// <typeparam name="T">The table editor type.</typeparam>
		/// <param name="extensionId">The extension id of the table editor.</param>
		/// <returns>Returns an instance of the table editor.</returns>
		T CreateTableEditor<T>( string extensionId ) where T : ITableEditor;

		/// <summary>
		/// Creates the table editor.
		/// </summary>
		/// <typeparam name="T">The table editor type.</typeparam>
		/// <param name="extensionId">The extension id of the table editor.</param>
		/// <param name="configurationId">The configuration id of the table editor.</param>
		/// <returns>Returns an instance of the table editor.</returns>
		T CreateTableEditor<T>( string extensionId, string configurationId ) where T : ITableEditor;

		/// <summary>
		/// Creates a table editor by passing a configuration for it directly.
		/// </summary>
		/// <typeparam name="T">The table editor type.</typeparam>
		/// <param name="extensionId">The extension id of the table editor</param>
		/// <param name="cfg">The configuration to be used.</param>
		/// <returns>Returns an instance of the table editor.</returns>
		T CreateTableEditor<T>( string extensionId, TableEditorConfiguration cfg ) where T : ITableEditor;


	}
}
