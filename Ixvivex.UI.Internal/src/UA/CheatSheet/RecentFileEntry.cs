using System;
using System.Collections.Generic;
using Ixvivex.UI.UA.CheatSheet;

namespace Ixvivex.UI.Internal.UA.CheatSheet
{
  /// <summary>
  /// An entry of the recently opened files...
  /// </summary>
  [Serializable]
  public class RecentFileEntry : IRecentFileEntry
  {
    /// <summary>
    /// Arguments are appended to the command link when the entry is shown.
    /// </summary>
    public RecentFileEntry(string fileName, string location, string commandId, IDictionary<string, string> arguments)
    {
      FileName = fileName;
      Location = location;
      Command = commandId;
      Arguments = arguments;
    }

    /// <summary>
    /// Leaves Arguments null, which the recent files list treats as no arguments.
    /// </summary>
    public RecentFileEntry(string fileName, string location, string commandId)
    {
      FileName = fileName;
      Location = location;
      Command = commandId;
    }

    #region Implementation of IRecentFileEntry

    /// <summary>
    /// Gets the name of the file.
    /// </summary>
    /// <value>The name of the file.</value>
    public string FileName { get; set; }

    /// <summary>
    /// Gets the location of the file includes store as filename and store path as location.
    /// </summary>
    /// <value>The location.</value>
    public string Location { get; set; }

    /// <summary>
    /// Gets the command of the entry.
    /// </summary>
    /// <value>The command.</value>
    public string Command { get; set; }

    /// <summary>
    /// Gets the arguments of the command, key value combination.
    /// </summary>
    /// <value>The arguments.</value>
    public IDictionary<string, string> Arguments { get; set; }
    #endregion
  }
}
