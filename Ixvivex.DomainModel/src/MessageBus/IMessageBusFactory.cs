/*
 * Factory contract whose single method returns an IMessageBus.
 */
namespace Ixvivex.DomainModel.MessageBus
{
	public interface IMessageBusFactory
	{
    IMessageBus CreateMessageBus();
	}
}
