namespace Ixvivex.DomainModel
{
  using System;

  /// <summary>
  /// Represents activator of the underlying persitence store in the IModelStore instances. Actual subject of this interface are
  /// all IModelStore implementors -- to support provider-specific activation (e.g. creation of sessions that are never
  /// opened by the provider's framework, or similar).
  /// </summary>
  public interface IPersistorActivator
  {
    #region methods

    /// <summary>
    /// Creates a provider-specific object, such as a session, for the given interface.
    /// </summary>
    object CreateInstance(Type iface);

    #endregion // methods
  }
}
