/*
 * Kind of store change passed to RaiseDomainModelStoreChanged: Opened or Closed.
 */
namespace Ixvivex.DomainModel.MessageBus
{
  public enum DomainModelStoreEventType
  {
    Opened,
    Closed
  }
}
