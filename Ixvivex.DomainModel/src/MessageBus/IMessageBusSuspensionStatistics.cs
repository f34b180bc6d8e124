/*
 * Figures for one message bus suspension: whether events were discarded, its duration, its
 * processing time, its start, and whether it followed another suspension.
 */
namespace Ixvivex.DomainModel.MessageBus
{
  using System;

  public interface IMessageBusSuspensionStatistics
  {
    #region properties

    bool EventsDiscarded { get; }

    int Duration { get; }

    int EventProcessingTime { get; }

    DateTime StartDate { get; }

    bool IsSubsequentSuspension { get; }

    #endregion // properties
  }
}
