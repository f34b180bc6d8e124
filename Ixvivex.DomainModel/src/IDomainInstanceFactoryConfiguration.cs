/*
 * Describes a factory registration by id, naming its interface and its implementation as strings.
 */
namespace Ixvivex.DomainModel
{
	using Ixvivex.Core.Runtime;

	public interface IDomainInstanceFactoryConfiguration : IRuntimePart, IIdentifiable<string>
	{
		string FactoryInterface { get; }
		string FactoryImplementation { get; }
	}
}
