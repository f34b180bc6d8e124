#region  USED_NAMESPACES
using Ixvivex.Core.Runtime;
#endregion //  USED_NAMESPACES

namespace Ixvivex.Persistence  {
	/// <summary>
	/// Implementation and ConnectionStringHelper hold type names that are instantiated at runtime.
	/// Renaming those types breaks any configuration that stores the names.
	/// </summary>
	[LabelDecorator("ixvivex.persistence.storeProviderLabeler", "Name", "Description")]
	public interface INHibernateStoreProvider  : IRuntimePart {
		string Name { get; }
		string Description { get; }
		/// <summary>
		/// Name of type to be instantiate as the provider of NHibernate stores (type derives <see cref="INHibernateStoreProvider"/>.
		/// </summary>
		string Implementation { get; }
		/// <summary>
		/// Name of type to be instantiated to and configured for the database provider.
		/// </summary>
		string ConnectionStringHelper { get; }
	}
}
