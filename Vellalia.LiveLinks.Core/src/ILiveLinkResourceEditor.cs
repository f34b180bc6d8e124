/*
 * Edits a source; the changed source comes back through an out parameter.
 */
namespace Vellalia.LiveLinks
{
  public interface ILiveLinkResourceEditor
  {
    bool Edit(string title, LiveLinksOperationConfiguration configuration, LiveLinkSource original, out LiveLinkSource changed);
  }
}
