using System;
using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.TableEditor
{
	/// <summary>
	/// Defines an attribute to register a Bundle as a provider for new TableEditor columntype extensions.
	/// </summary>
	[AttributeUsage( AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true, Inherited = false )]
	public class ColumnTypeAttribute : ExtensionAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Ixvivex.UI.TableEditor.ColumnTypeAttribute" /> class.
		/// </summary>
		/// <param name="id">The unique identifier of the column type extension.</param>
		/// <param name="bundleId">The unique identifier of the Bundle.</param>
		/// <param name="implementation">The implementation of the column type.</param>
		public ColumnTypeAttribute( string id, string bundleId, Type implementation )
			: base( id, bundleId, TableEditorConstants.Points.ColumnTypes, implementation )
		{
		}
	}
}
