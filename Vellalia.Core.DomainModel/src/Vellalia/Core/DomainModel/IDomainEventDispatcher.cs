/*
 * Contract for sending a domain event onward; converters call Dispatch after each successful
 * conversion.
 */
namespace Vellalia.Core.DomainModel
{
    public interface IDomainEventDispatcher
    {
        void Dispatch(DomainEvent domainEvent);
    }
}
