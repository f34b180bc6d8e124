/*
 * Service that collects recent file entries, returns them as a list and exposes a
 * RecentFilesChanged event.
 */
using Ixvivex.Core.Runtime;
using System;
using System.Collections.Generic;

namespace Ixvivex.UI.UA.CheatSheet
{
    public interface IRecentFilesService : IService
    {
        event EventHandler<RecentFilesChangedEventArgs> RecentFilesChanged;

        void Add(IRecentFileEntry fileData);

        IList<IRecentFileEntry> GetRecentFiles();
    }
}
