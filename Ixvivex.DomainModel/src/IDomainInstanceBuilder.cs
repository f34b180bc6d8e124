/*
 * Contract for objects that are configured with a store and then build domain instances,
 * optionally saving them in a conversation.
 */
using Ixvivex.Core.Runtime;

namespace Ixvivex.DomainModel
{
	public interface IDomainInstanceBuilder : IConfigurable<IDomainModelStore>
	{
		IDomainModelStore DomainModelStore { get; }
		object BuildInstance(bool saveInConversation);
	}
}
