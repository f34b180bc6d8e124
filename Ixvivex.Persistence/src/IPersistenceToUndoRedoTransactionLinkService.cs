namespace Ixvivex.Persistence {
	/// <summary>
	/// Service that links the update sessions of domain model stores to undo/redo transactions.
	/// It is started with the platform and has no members of its own.
	/// </summary>
	public interface IPersistenceToUndoRedoTransactionLinkService {
	}
}
