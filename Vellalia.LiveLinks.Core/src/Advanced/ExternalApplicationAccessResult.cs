/*
 * Reports whether accessing an external application worked; Success is an alias with the same
 * value as Succeeded.
 */
namespace Vellalia.LiveLinks.Advanced
{
  public enum ExternalApplicationAccessResult
  {
    Succeeded,
    Failed,
    Success = Succeeded
  }
}
