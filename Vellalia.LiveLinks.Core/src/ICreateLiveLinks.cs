/*
 * Live-link factory operation that builds a link from XML under a tag name, or from a source, an
 * update method and a value.
 */
using System.Xml;

namespace Vellalia.LiveLinks
{
  public interface ICreateLiveLinks : ILiveLinkOperation
  {
    ILiveLink FromXml (XmlReader reader, string tagname);
    ILiveLink FromSource (LiveLinkSource source, LiveLinkUpdateMethod updateMethod, object value);
  }
}
