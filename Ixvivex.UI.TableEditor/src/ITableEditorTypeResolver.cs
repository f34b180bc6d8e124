using System;
using System.Collections.Generic;

namespace Ixvivex.UI.TableEditor
{
	/// <summary>
	/// Defines the interface for the table editor type resolver.
	/// </summary>
	public interface ITableEditorTypeResolver
	{
		/// <summary>
		/// Gets all columns supporting or is a subclass of T.
		/// </summary>
		/// <typeparam name="TContentType">The type supported by the column</typeparam>
		/// <returns>Returns all columns supporting T.</returns>
		IEnumerable<ITableEditorColumn> GetColumns<TContentType>();

		/// <summary>
		/// Gets all columns supporting or is a subclass of <paramref name="contentType"/>.
		/// </summary>
		/// <param name="contentType">Type supported by the column</param>
		/// <returns>Returns all columns supporting <paramref name="contentType"/>.</returns>
		IEnumerable<ITableEditorColumn> GetColumns(Type contentType);

		/// <summary>
		/// Creates a table editor column by using the id.
		/// </summary>
		/// <param name="columnTypeId">The id of the column whose instance has to be created.</param>
		/// <returns>Column instance</returns>
		ITableEditorColumn GetColumn(string columnTypeId);

		/// <summary>
		/// Creates a column out of the <see cref="TableEditorColumnConfiguration" />.
		/// </summary>
		/// <param name="cfg">The configuration that must be applied to the column.</param>
		/// <returns>Returns the column.</returns>
		ITableEditorColumn GetConfiguredColumn(TableEditorColumnConfiguration cfg);

		/// <summary>
		/// Returns a new instance for the row style type.
		/// </summary>
		/// <param name="rowStyleTypeId"></param>
		/// <returns></returns>
		ITableEditorRowStyle GetRowStyle(string rowStyleTypeId);

		/// <summary>
		/// Returns a new instance for the row style type and applies the configuration on it.
		/// </summary>
		/// <param name="rowStyleTypeId"></param>
		/// <param name="cfg">The configuration that must be applied to the row style.</param>
		/// <returns></returns>
		ITableEditorRowStyle GetRowStyle(string rowStyleTypeId, TableEditorRowStyleConfiguration cfg);
	}
}
