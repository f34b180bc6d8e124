/*
 * Renders the recent files list as an HTML list of links, newest first and capped at a configured
 * count. GetContent reads the current list from the recent files service. The constructor also
 * subscribes to RecentFilesChanged, so each change regenerates the HTML and pushes it through
 * ContentChanged, tagged with the Id set by Configure. Configure must run before either path
 * yields items, since the cap starts at zero.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.UA.CheatSheet;

namespace Ixvivex.UI.Internal.UA.CheatSheet
{
  /// <summary>
  /// Provides the HTML content for RecentFiles Shortcuts...
  /// </summary>
  public class RecentFilesProvider : IHtmlContentProvider
  {
    public event EventHandler<ContentChangedEventArgs> ContentChanged;
    public RecentFilesProvider(IRecentFilesService recentFilesService, ILogProvider logProvider)
    {
      m_RecentFilesService = recentFilesService;
      m_LogProvider = logProvider; 
      m_RecentFilesService.RecentFilesChanged += RecentFilesChanged;
    }

    #region Private Class Members

    private string Id { get; set; }

    #endregion

    private readonly IRecentFilesService m_RecentFilesService;
    private readonly ILogProvider m_LogProvider;
    /// <summary>
    /// Zero until Configure sets it; while it is zero, GenerateHtml emits an empty list.
    /// </summary>
    private int m_MaxSavedItems;
    private const int MaxSavedItems = 5;
    private ILog m_Log;

    #region IHtmlContentProvider Members

    public string GetContent()
    {
      return GenerateHtml(m_RecentFilesService.GetRecentFiles());
    }

    public void Configure(HtmlContentProviderConfiguration configuration)
    {
      // This provider don't need any special configuration
      Id = configuration.Id;
      // The cap is set only while it is still zero, so a later Configure call keeps the first
      // value. The first argument is converted to an int, and the default of 5 is used when no
      // arguments are given.
      if (m_MaxSavedItems == 0 && configuration.Arguments != null && configuration.Arguments.Length > 0)
      {
        m_MaxSavedItems = Convert.ToInt32(configuration.Arguments[0]);
      }
      else if (m_MaxSavedItems == 0
               && (configuration.Arguments == null || configuration.Arguments.Length <= 0))
      {
        Log.Error(
          string.Format(
            "WARNING: No maximal saved items attribute given, will be taking the default value of {0} items for displaying the recent files.", MaxSavedItems));
        m_MaxSavedItems = MaxSavedItems;
      }
    }

    #endregion

    private ILog Log
    {
      get
      {
        // The logger is created on first use and then reused.
        if (m_Log == null)
        {
          m_Log = m_LogProvider.GetLogger(GetType());
        }
        return m_Log;
      }
    }

    /// <summary>
    /// Recents the files changed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">Contains the latest state of the saved files.</param>
    private void RecentFilesChanged(object sender, RecentFilesChangedEventArgs e)
    {
      Update(e.RecentFiles);
    }


    /// <summary>
    /// Updates the specified recent files and caches the value.
    /// </summary>
    /// <param name="recentFiles">The recent files.</param>
    private void Update(IList<IRecentFileEntry> recentFiles)
    {
      OnContentChanged(GenerateHtml(recentFiles));
    }

    /// <summary>
    /// This is the method responsible of all the HTML genetrarion logic
    /// of the Recent Files Provider
    /// </summary>
    /// <returns></returns>
    private string GenerateHtml(IList<IRecentFileEntry> recentFiles)
    {
      string htmlContent = "<ul>";
      // Walks from the last entry backwards, since the service appends the newest entries at the
      // end. With 7 entries and a cap of 5 it emits indices 6, 5, 4, 3 and 2.
      for (int backwards = recentFiles.Count - 1, saved = 0;
           saved < m_MaxSavedItems && backwards >= 0;
           backwards--, saved++)
      {
        htmlContent += "<li><a href=\"" + recentFiles[backwards].Command;
        if (recentFiles[backwards].Arguments != null)
        {
          foreach (KeyValuePair<string, string> pair in recentFiles[backwards].Arguments)
          {
            // Each argument pair is appended after the command with its own "?" prefix.
            htmlContent += "?" + pair.Key + "=" + pair.Value;
          }
        }
        htmlContent += "\">" +
                       recentFiles[backwards].FileName +
                       "</a></li>";
      }
      htmlContent += "</ul>";
      return htmlContent;
    }

    private void OnContentChanged(string contentValues)
    {
      // Copying the delegate first means a handler removed between the null check and the call
      // cannot cause a null reference.
      var handler = ContentChanged;
      if (handler != null)
        handler(this, new ContentChangedEventArgs(Id, contentValues));
    }
  }
}
