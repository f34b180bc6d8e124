/*
 * Common shape of live-link operations: a display text, events for data processed or failed, and
 * events for when execution starts and when it ends.
 */
using System;

namespace Vellalia.LiveLinks
{
  public interface ILiveLinkOperation
  {
    string OperationDisplayText { get; }


    event EventHandler<LiveLinkOperationDataProcessingFailedEventArgs> DataProcessingFailed;

    event EventHandler<LiveLinkOperationDataProcessedEventArgs> DataProcessed;

    event EventHandler<LiveLinkOperationExecutingEventArgs> Executing;

    event EventHandler<LiveLinkOperationExecutedEventArgs> Executed;
  }
}
