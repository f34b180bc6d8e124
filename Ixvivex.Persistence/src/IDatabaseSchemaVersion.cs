/*
 * Three-part schema version made of major, minor and release integers.
 */
namespace Ixvivex.Persistence {
	public interface IDatabaseSchemaVersion {

		int Major { get; }

		int Minor { get; }

		int Release { get; }
	}
}
