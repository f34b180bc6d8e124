/*
 * Mutable record of a recent file: its name, location, a command and string-keyed arguments.
 */
using System.Collections.Generic;

namespace Ixvivex.UI.UA.CheatSheet
{
    public interface IRecentFileEntry
    {
        string FileName { get; set; }

        string Location { get; set; }

        string Command { get; set; }

        IDictionary<string, string> Arguments { get; set; }

    }

}
