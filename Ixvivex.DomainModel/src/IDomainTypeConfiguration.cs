/*
 * Registration of a domain type by id, naming its interface and its implementation.
 */
namespace Ixvivex.DomainModel
{
  using Ixvivex.Core.Runtime;

  public interface IDomainTypeConfiguration : IRuntimePart, IIdentifiable<string>
  {
    string Interface { get; }

    string Implementation { get; }
  }
}
