/*
 * Operation that edits the properties of a single live link and returns nothing.
 */
namespace Vellalia.LiveLinks
{
  public interface ILiveLinkPropertyEditor : ILiveLinkOperation
  {
    void Edit (ILiveLink link, LiveLinksOperationConfiguration configuration);
  }
}
