/*
 * Exposes a connection string both as raw text and as a DbConnectionStringBuilder.
 */
using System.Data.Common;

namespace Ixvivex.Persistence {
	public interface IConnectionStringHelper {
		DbConnectionStringBuilder ConnectionStringBuilder { get; }
		string ConnectionString { get; }
	}
}
