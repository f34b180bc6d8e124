/*
 * Implemented by objects that hold a settable reference to their IDomainModelStore.
 */
namespace Ixvivex.DomainModel
{
  public interface IDomainModelStoreAware
  {
    IDomainModelStore DomainModelStore { get; set; }
  }
}
