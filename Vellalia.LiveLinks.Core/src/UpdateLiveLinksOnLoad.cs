/*
 * On load, either ask the user, or update or skip without asking.
 */
namespace Vellalia.LiveLinks
{
  public enum UpdateLiveLinksOnLoad
  {
    AskUser,
    DontAskAndUpdate,
    DontAskAndDontUpdate
  }
}
