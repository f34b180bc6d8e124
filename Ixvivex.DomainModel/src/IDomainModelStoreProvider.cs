namespace Ixvivex.DomainModel
{
  using System.Collections.Generic;

  /// <summary>
  /// Represents an interface for an provider of models stores
  /// </summary>
  public interface IDomainModelStoreProvider
  {
    #region methods

    /// <summary>
    /// Gets all registered model stories.
    /// </summary>
    IList<IDomainModelStore> GetStores();

    /// <summary>
    /// Removes the specified store to DomainModelService's collection of opened documents, and notifies clients about that
    /// by raising the StoreClosed event
    /// </summary>
    void RemoveStore(IDomainModelStore store);
    #endregion // methods
  }
}
