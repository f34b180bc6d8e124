/*
 * Contract for checking clipboard content and trying to make a live link from it, with a failure
 * reason.
 */
namespace Vellalia.LiveLinks.Advanced
{
  public interface ICreateLiveLinksFromClipboard
  {
    bool CanHandleClipboardContent();

    bool TryCreateLiveLinkFromClipboard(out ILiveLink link, out string failureReason);
  }
}
