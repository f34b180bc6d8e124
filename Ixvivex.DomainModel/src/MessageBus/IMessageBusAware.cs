/*
 * Implemented by objects that hold a settable IMessageBus reference.
 */
namespace Ixvivex.DomainModel.MessageBus
{
	public interface IMessageBusAware
	{
    IMessageBus MessageBus { get; set; }
	}
}
