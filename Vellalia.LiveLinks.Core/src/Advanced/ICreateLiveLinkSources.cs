/*
 * Contract for building a LiveLinkSource from XML read through an XmlReader.
 */
using System.Xml;

namespace Vellalia.LiveLinks.Advanced
{
  public interface ICreateLiveLinkSources
  {
    LiveLinkSource FromXml (XmlReader reader);
  }
}
