using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.Internal
{


    /// <summary>
    /// Turns the given file names into bundles and returns them as a read-only collection.
    /// </summary>
    internal interface IBundleScanner
    {
        /// <summary>
        /// Scan file system for plug-ins.
        /// </summary>
        /// <param name="filenames">List of filenames for zipped bundles.</param>
        /// <returns>List of bundles.</returns>
        IReadOnlyCollection<IBundle> Scan(IEnumerable<string> filenames);
    }
}
