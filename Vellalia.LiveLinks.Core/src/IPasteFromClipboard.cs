/*
 * Pastes a clipboard live link into a single target or into an ILiveLinkable and raises Pasted. It
 * can also check clipboard content and convert it into a link.
 */
using System;

namespace Vellalia.LiveLinks
{
  public interface IPasteFromClipboard
  {
    ILiveLinkOperationResult Paste(ILiveLinkTarget target);

    ILiveLinkOperationResult Paste(ILiveLinkable target);

    bool CanHandleClipboardContent ();

    bool TryCreateLiveLinkFromClipboard(out ILiveLink liveLink, out string failureReason);

    event EventHandler<LiveLinkPastedEventArgs> Pasted;
  }
}
