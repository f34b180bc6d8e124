/*
 * Pairs a component name with a database schema version.
 */
namespace Ixvivex.Persistence {
	public interface IDatabaseInfo {

		string Component { get; }

		IDatabaseSchemaVersion SchemaVersion { get; }
	}
}
