/*
 * Outcome of an operation. Unknown is zero, so it is the default value.
 */
namespace Ixvivex.DomainModel.MessageBus
{
  public enum FinalOperationState 
  { 
    Unknown = 0,
    Success,
    Failure
  };
}
