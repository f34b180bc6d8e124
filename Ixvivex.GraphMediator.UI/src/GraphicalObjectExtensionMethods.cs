/*
 * Asks each marker of a markable graphical object to refresh silently. Objects that are not
 * IMarkable, and markers that are not IRefreshable, are skipped.
 */
namespace Ixvivex.GraphMediator.UI
{
  using Ixvivex.GraphMediator.UI.Marker;
  using Ixvivex.UI;

  public static class GraphicalObjectExtensionMethods
  {
    public static void RefreshMarkers(this IGraphicalObject graphicalObject)
    {
      var markable = graphicalObject as IMarkable;
      if (markable != null)
      {
        foreach (var marker in markable.Markers)
        {
          var refreshedMarker = marker as IRefreshable;
          if (refreshedMarker != null)
          {
            refreshedMarker.RefreshSilently();
          }
        }
      }
    }
  }
}
