/*
 * Records whether a list property update added an entry or removed one.
 */
namespace Ixvivex.DomainModel.MessageBus
{
  public enum ListPropertyOperation : int
  {
    AddedEntry,
    RemovedEntry
  }
}
