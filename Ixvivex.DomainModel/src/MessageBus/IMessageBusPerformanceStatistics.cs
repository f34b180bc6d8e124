/*
 * Read-only counters for a message bus: registered filters, processed events and their total
 * processing time, a count for each event type, and one record for each suspension. All values are
 * int, so the time is in whole milliseconds.
 */
namespace Ixvivex.DomainModel.MessageBus
{
  using System.Collections.Generic;

  public interface IMessageBusPerformanceStatistics
  {
    int NumberOfRegisteredMessageFilters { get; }

    int NumberOfProcessedEvents { get; }

    int AccumulatedTimeSpentForEventProcessingInMilliseconds { get; }

    int NumberOfItemCreatedEvents { get; }

    int NumberOfItemDeletedEvents { get; }

    int NumberOfItemUpdatedEvents { get; }

    int NumberOfItemListPropertyUpdatedEvents { get; }

    int NumberOfDomainModelStoreChangedEvents { get; }

    int NumberOfItemInCompletedConversationEvents { get; }

    ICollection<IMessageBusSuspensionStatistics> MessageBusSuspensionStatistics { get; }
  }
}
