using System.Collections;
using System.Windows.Forms;

namespace Ixvivex.DomainModel.UI
{
  /// <summary>
  /// The instances of one domain type in a store, as the domain navigator shows them and the
  /// create command adds to them. A domain type registers its own repository as the extending
  /// property "DomainRepository" of its interface.
  /// </summary>
  public interface IDomainRepository
  {
    IDomainModelStore Store { get; }

    IEnumerable GetAll();

    BindingSource GetBindingForAll();

    /// <summary>
    /// Saves a new instance; false when it was not added.
    /// </summary>
    bool Add(object domainInstance);
  }

  /// <summary>
  /// The repository a create dialog command adds its typed instances to.
  /// </summary>
  public interface IDomainRepository<TInstance> : IDomainRepository
  {
    /// <summary>
    /// Saves a new instance; false when it was not added.
    /// </summary>
    bool Add(TInstance domainInstance);
  }
}
