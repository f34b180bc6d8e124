/*
 * Updates cheat sheet content either for a given provider id or without one, and exposes
 * ContentChanged.
 */
using System;

namespace Ixvivex.UI.UA.CheatSheet
{
    public interface ICheatSheetContentUpdater
    {
        event EventHandler<ContentChangedEventArgs> ContentChanged;

        void UpdateContent(string providerId);

        void UpdateContent();
    }

}
