/*
 * Delegate for help requests from an editor widget; the handler reports through an out parameter
 * whether it handled the request.
 */
namespace Vellalia.LiveLinks
{
  public delegate void LiveLinkEditorHelpRequested(object widget, out bool handled);
}
