/*
 * Four outcomes of processing data in an operation.
 */
namespace Vellalia.LiveLinks
{
  public enum OperationDataProcessState
  {
    Succeeded,
    Skipped,
    Aborted,
    Failed
  }
}
