/*
 * Describes a builder registration by id, naming its interface and its implementation as strings.
 */
namespace Ixvivex.DomainModel
{
  using Core.Runtime;

  public interface IDomainInstanceBuilderConfiguration : IRuntimePart, IIdentifiable<string>
  {
    string BuilderInterface { get; }

    string BuilderImplementation { get; }
  }
}
