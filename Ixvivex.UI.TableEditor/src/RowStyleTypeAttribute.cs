using System;
using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.TableEditor
{
	/// <summary>
	/// Defines an attribute to register a Bundle as a provider for new TableEditor row style extensions.
	/// </summary>
	/// <example>
	/// <code>
	/// [assembly: RowStyleType( TableEditorConstants.Extensions.StyleTypes.SelectedRowStyleTypeId, "MyBundle", typeof( SelectedRowStyle ) )]
	/// </code>
	/// </example>
	[AttributeUsage( AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true, Inherited = false )]
	public class RowStyleTypeAttribute : ExtensionAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Ixvivex.UI.TableEditor.RowStyleTypeAttribute" /> class.
		/// </summary>
		/// <param name="id">The unique identifier of the style extension.</param>
		/// <param name="bundleId">The unique identifier of the Bundle.</param>
		/// <param name="implementation">The type implementation of the row style.</param>
		public RowStyleTypeAttribute( string id, string bundleId, Type implementation )
			: base( id, bundleId, TableEditorConstants.Points.RowStyleTypes, implementation )
		{
		}
	}
}
