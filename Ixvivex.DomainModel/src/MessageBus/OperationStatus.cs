/*
 * Lifecycle stages of an IOperation: Active, Finishing and Complete.
 */
namespace Ixvivex.DomainModel.MessageBus
{
  public enum OperationStatus
  {
    Active,
    Finishing,
    Complete
  }
}
