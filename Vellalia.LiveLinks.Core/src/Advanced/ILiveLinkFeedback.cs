/*
 * Feedback toward the user for live-link work. Questions return a bool answer, paste offers a
 * choice of target, and paired Give and Remove calls attach and detach result, failure and
 * progress feedback for an ILiveLinkOperation.
 */
using System.Collections.Generic;

namespace Vellalia.LiveLinks.Advanced
{
  public interface ILiveLinkFeedback
  {
    bool NotifyExternalApplicationAccessed(ExternalApplicationAccessResult result, string externalApplicationId, string externalApplicationDisplayText);

    bool AskIfToUpdateLiveLinksDueToLoad (IEnumerable<ILiveLink> livelinks);

    /// <summary>
    /// Overload of the load question that takes no list of links.
    /// </summary>
    bool AskIfToUpdateLiveLinksDueToLoad();

    /// <summary>
    /// The chosen target comes back through the out parameter alongside the bool result.
    /// </summary>
    bool SelectTargetForPaste(IEnumerable<ILiveLinkTarget> targets, out ILiveLinkTarget selected);

    void GiveResultFeedbackFor(ILiveLinkOperation operation);

    void RemoveResultFeedbackFrom(ILiveLinkOperation operation);

    void GiveOperationFailedFeedbackFor(ILiveLinkOperation operation);

    void RemoveOperationFailedFeedbackFrom(ILiveLinkOperation operation);

    void GiveProgressFeedbackFor(ILiveLinkOperation operation);

    void RemoveProgressFeedbackFrom(ILiveLinkOperation operation);

    void NotifyOperationFailed(string operation, string error);

    bool AskIfToChangeResource(string title, string question);
  }
}
