/*
 * Three answers to a failed operation: retry it, ignore it, or abort.
 */
namespace Vellalia.LiveLinks.Advanced
{
  public enum LiveLinkOperationFailedFeedbackResult
  {
    Retry,
    Ignore,
    Abort
  }
}
