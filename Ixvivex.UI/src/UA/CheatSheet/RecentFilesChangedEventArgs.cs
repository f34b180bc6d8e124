using System;
using System.Collections.Generic;

namespace Ixvivex.UI.UA.CheatSheet
{
   /// <summary>
   /// EventArgs to hold a list with recent files.
   /// </summary>
   public class RecentFilesChangedEventArgs : EventArgs
   {
      /// <summary>
      /// Gets a List with recent files.
      /// </summary>
      public IList<IRecentFileEntry> RecentFiles { get; set; }
      /// <summary>
      /// Initializes a new instance.
      /// </summary>
      /// <param name="recentFiles">A List with recent files</param>
      public RecentFilesChangedEventArgs(IList<IRecentFileEntry> recentFiles)
      {
         // The list is stored as given, not copied, and may be null.
         RecentFiles = recentFiles;
      }
   }
}
