/*
 * Looks up a typed instance builder by id, for a store-aware object.
 */
namespace Ixvivex.DomainModel
{
  public interface IGetDomainInstanceBuilder
	{
    T For<T>(IDomainModelStoreAware o, string builderId)
      where T : class, IDomainInstanceBuilder;
  }
}
