/*
 * Keeps an ordered list of at most ten recently opened files, oldest first, and persists it
 * through the cache service. The list is loaded from the binary cache on first use, which the
 * constructor already triggers, and written back in StopCore. Add either moves an existing entry
 * to the end or appends a new one, dropping the oldest when the list is full. It then raises
 * RecentFilesChanged with the whole list.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.UA.CheatSheet;

namespace Ixvivex.UI.Internal.UA.CheatSheet
{
  [Service(typeof(IRecentFilesService), typeof(RecentFilesService), "Ixvivex.UI.Internal.UA.CheatSheet.recentFileManager", "ixvivex.ui.internal")]
  public class RecentFilesService : Service, IRecentFilesService
  {
    private const int MaxSavedItems = 10;
    private const string RecentFilesCacheFileName = "Ixvivex.UI.Internal.UA.CheatSheet.recentFiles";
    private readonly ICacheService m_CacheService;
    private IList<IRecentFileEntry> m_RecentFiles;

    public RecentFilesService(ICacheService cacheService)
    {
      m_CacheService = cacheService;
            EnsureInitialized();
    }

    #region Implement IRecentFilesService
    /// <summary>
    /// The empty default handler lets the event be raised without a null check.
    /// </summary>
    public event EventHandler<RecentFilesChangedEventArgs> RecentFilesChanged = delegate { };
    public void Add(IRecentFileEntry fileData)
    {
      EnsureInitialized();

      if (!m_RecentFiles.Contains(fileData))
      {
        if (m_RecentFiles.Count >= MaxSavedItems)
        {
          // Index 0 holds the oldest entry, so at ten entries it is evicted before the new one is
          // appended.
          m_RecentFiles.RemoveAt(0);
        }
        m_RecentFiles.Add(fileData);
      }
      else
      {
        // A repeated entry is moved to the end so that it counts as the newest.
        m_RecentFiles.Remove(fileData);
        m_RecentFiles.Add(fileData);
      }
      OnRecentFilesChanged();
    }

    /// <summary>
    /// This is to ensure that the service is only initialized when needed.
    /// </summary>
    private void EnsureInitialized()
    {
      if (m_RecentFiles == null)
      {
        m_RecentFiles = new List<IRecentFileEntry>(MaxSavedItems);
        ReadCacheFile();
      }
    }

    public IList<IRecentFileEntry> GetRecentFiles()
    {
      EnsureInitialized();
      // Returns the live list rather than a copy, so later Add calls change what callers hold.
      return m_RecentFiles;
    }
    #endregion

    private void OnRecentFilesChanged()
    {
      RecentFilesChanged(this, new RecentFilesChangedEventArgs(m_RecentFiles));
    }

    private void ReadCacheFile()
    {
      ContentValues storedRecentFiles;
      if (m_CacheService.TryBinaryDeserialize(RecentFilesCacheFileName, out storedRecentFiles))
      {
        foreach (IRecentFileEntry recentFileEntry in storedRecentFiles.Values)
        {
          m_RecentFiles.Add(recentFileEntry);
        }
      }
    }

    protected override void StopCore()
    {
      base.StopCore();
      // Nothing is written when the list was never loaded.
      if (m_RecentFiles == null)
        return;

      var serializableValues = new ContentValues(RecentFilesCacheFileName)
      {
        Values = new List<IRecentFileEntry>()
      };
      foreach (var recentStoreEntry in m_RecentFiles)
      {
        serializableValues.Values.Add(recentStoreEntry);
      }
      m_CacheService.BinarySerialize(RecentFilesCacheFileName, serializableValues);
    }
  }
}
