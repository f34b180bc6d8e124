namespace Ixvivex.Persistence {
	/// <summary>
	/// Interface for on demand persistables.
	/// </summary>
	public interface IOnDemandPersistable : IPersistable {
		/// <summary>
		/// PreparePersist runs before the object is persisted, AfterPersist after it.
		/// </summary>
		void PreparePersist();
		void AfterPersist();
	}
}
