namespace Ixvivex.UI.TableEditor
{
	/// <summary>
	/// Defines an interface to expose the <see cref="ITableEditor"/>.
	/// </summary>
	public interface ITableEditorAware
	{
		/// <summary>
		/// Gets the table editor itself.
		/// </summary>
		ITableEditor TableEditor { get; }
	}
}
