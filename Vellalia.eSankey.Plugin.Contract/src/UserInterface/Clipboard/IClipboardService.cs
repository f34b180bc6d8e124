/*
 * Exposes copy and paste as events, each with its own event-argument type for handlers.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.Clipboard
{
    public interface IClipboardService
    {
        event EventHandler<CopyToClipboardEventArgs> CopyToClipboard;
        event EventHandler<PasteFromClipboardEventArgs> PasteFromClipboard;
    }
}
