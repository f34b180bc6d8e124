/*
 * Automatic or manual updating; Auto and OnExternalChange are aliases of Automatic.
 */
namespace Vellalia.LiveLinks
{
  public enum LiveLinkUpdateMethod
  {
    Automatic,
    Manual,
    Auto = Automatic, OnExternalChange = Automatic
  }
}
