using System;
using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.TableEditor
{
	/// <summary>
	/// Defines an attribute to register a Bundle as a provider for new TableEditor extensions.
	/// </summary>
	[AttributeUsage( AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true, Inherited = false )]
	public sealed class TableEditorAttribute : ExtensionAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Ixvivex.UI.TableEditor.TableEditorAttribute" /> class.
		/// </summary>
		/// <param name="id">The unique identifier of the TableEditor.</param>
		/// <param name="bundleId">The unique identifier of the Bundle.</param>
		/// <param name="implementation">The implementation of the TableEditor.</param>
		public TableEditorAttribute( string id, string bundleId, Type implementation )
			: base( id, bundleId, TableEditorConstants.Points.Implementations, implementation )
		{
		}
	}
}
