using System.IO;

namespace Vellalia.Shared.FileHandling
{
    public static class UniversalHandler
    {
        /// <summary>
        /// Returns the last change and size of a file on a local or network drive; null when the
        /// resource is no such file.
        /// </summary>
        public static IFileMetaData GetFileMetaData(string resourceUrl)
        {
            if (string.IsNullOrEmpty(resourceUrl) || !File.Exists(resourceUrl))
            {
                return null;
            }

            var fileInfo = new FileInfo(resourceUrl);
            return new FileMetaData(fileInfo.LastWriteTime, fileInfo.Length);
        }
    }
}
