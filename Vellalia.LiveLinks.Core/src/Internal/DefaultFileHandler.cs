using System.IO;
using Vellalia.LiveLinks.Utilities;
using Vellalia.LiveLinks.Xls;

namespace Vellalia.LiveLinks.Internal
{
    /// <summary>
    /// The local file system, used when the host supplies no file handler.
    /// </summary>
    internal class DefaultFileHandler : IFileHandler
    {
        public bool FileExists(string filename)
        {
            return FileHelper.FileExists(filename);
        }

        public string ResolveFilename(XlsSource source)
        {
            return source.Filename;
        }

        /// <summary>
        /// An empty name stays empty.
        /// </summary>
        public string GetFullPath(string filename)
        {
            return string.IsNullOrEmpty(filename) ? filename : Path.GetFullPath(filename);
        }

        public bool IsPathRooted(string filename)
        {
            return Path.IsPathRooted(filename);
        }
    }
}
