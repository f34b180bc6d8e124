using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace Ixvivex.Core.Utilities.IO
{
    /// <summary>
    /// Class to represent file system
    /// </summary>
    public sealed class FileSystem : IFileSystem
    {
        /// <summary>
        /// Name of the original.
        /// </summary>
        public const string OriginalName = "File System";

        /// <summary>
        /// Visits this instance.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public void Visit(IFileSystemVisitor visitor)
        {
            // The walk starts at the visitor's own base path. If that folder is missing,
            // DirectoryInfo.GetFiles throws, and nothing here catches it.
            InnerVisit(new DirectoryInfo(visitor.BasePath), visitor);
        }

        /// <summary>
        /// Gets the directories.
        /// </summary>
        /// <param name="path">The path.</param>
        public IEnumerable<string> GetDirectories(string path)
        {
            return Directory.GetDirectories(path);
        }

        /// <summary>
        /// Directories the exists.
        /// </summary>
        /// <param name="path">The path.</param>
        public bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// Creates the directory.
        /// </summary>
        /// <param name="path">The path.</param>
        public void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Opens the stream.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="fileMode">The file mode.</param>
        /// <param name="fileAccess">The file access.</param>
        public Stream OpenStream(string path, FileMode fileMode, FileAccess fileAccess)
        {
            // The caller owns the returned stream and must dispose it. FileStream's default read
            // sharing applies.
            return new FileStream(path, fileMode, fileAccess);
        }

        /// <summary>
        /// Inners the visit.
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <param name="visitor">The visitor.</param>
        static void InnerVisit(DirectoryInfo directory, IFileSystemVisitor visitor)
        {
            // Abort is checked before each level starts and again after every file and folder
            // callback, so a callback can set it to stop the walk.
            if (visitor.Abort) return;

            // All files of a folder are reported before any of its subfolders. Each subfolder is
            // then reported and, when Recurse is set, walked in full before the next one.
            var fileInfos = directory.GetFiles();
            foreach (var fileInfo in fileInfos)
            {
                visitor.OnFileFound(fileInfo.FullName);

                if (visitor.Abort) return;
            }

            // Subfolders are always reported, even when Recurse is false; only the descent into
            // them depends on Recurse.
            var directoryInfos = directory.GetDirectories();
            foreach (var directoryInfo in directoryInfos)
            {
                visitor.OnDirectoryFound(directoryInfo.FullName);

                if (visitor.Abort) return;

                if (visitor.Recurse)
                {
                    InnerVisit(directoryInfo, visitor);
                }
            }
        }

        /// <summary>
        /// Gets the name of the directory.
        /// </summary>
        /// <param name="path">The path.</param>
        public string GetDirectoryName(string path)
        {
            // Name is the last path segment, e.g. a path ending in "\data\logs" gives "logs". The
            // folder does not have to exist.
            var directoryinfo = new DirectoryInfo(path);
            return directoryinfo.Name;
        }

        /// <summary>
        /// Gets the size of the file.
        /// </summary>
        /// <param name="fullFileName">Full name of the file.</param>
        public long GetFileSize(string fullFileName)
        {
            // FileInfo.Length throws FileNotFoundException when the path is missing or names a
            // folder.
            var fi = new FileInfo(fullFileName);
            return fi.Length;
        }

        /// <summary>
        /// Gets the files.
        /// </summary>
        /// <param name="path">The path.</param>
        public IEnumerable<string> GetFiles(string path)
        {
            return Directory.GetFiles(path);
        }

        /// <summary>
        /// Gets the files.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="filter">The filter.</param>
        public IEnumerable<string> GetFiles(string path, string filter)
        {
            // The filter takes Directory.GetFiles wildcards (* and ?), not regular expressions.
            // Only the given folder is searched.
            return Directory.GetFiles(path, filter);
        }

        /// <summary>
        /// File exist or not.
        /// </summary>
        /// <param name="fullFileName">Full name of the file.</param>
        public bool FileExists(string fullFileName)
        {
            return File.Exists(fullFileName);
        }

        /// <summary>
        /// Reads all lines.
        /// </summary>
        /// <param name="path">The path.</param>
        public string[] ReadAllLines(string path)
        {
            return File.ReadAllLines(path);
        }

        /// <summary>
        /// Reads all text.
        /// </summary>
        /// <param name="fullFileName">Full name of the file.</param>
        /// <param name="encoding">The encoding.</param>
        public string ReadAllText(string fullFileName, Encoding encoding)
        {
            return File.ReadAllText(fullFileName, encoding);
        }

        /// <summary>
        /// Writes all text.
        /// </summary>
        /// <param name="fullFileName">Full name of the file.</param>
        /// <param name="text">The text.</param>
        public void WriteAllText(string fullFileName, string text)
        {
            // Overwrites any existing file and writes UTF-8 without a byte order mark.
            File.WriteAllText(fullFileName, text);
        }

        /// <summary>
        /// Gets the files with endings.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="recurse">if set to <c>true</c> [recurse].</param>
        /// <param name="compareCaseSensitive">if set to <c>true</c> [compare case sensitive].</param>
        /// <param name="fileEndings">The file endings.</param>
        public IEnumerable<string> GetFilesWithEndings(string path, bool recurse, bool compareCaseSensitive, IEnumerable<string> fileEndings)
        {
            // Without case sensitivity, both the endings and the file names are upper-cased, so
            // ".TXT" matches "a.txt". Endings are plain suffixes, so "txt" also matches "atxt".
            var endings = compareCaseSensitive ? fileEndings.ToList() : fileEndings.Select(x => x.ToUpper()).ToList();
            endings.Sort();
            var files = new List<string>();
            // Runs once per file found. Folders are never matched because the visitor only gets a
            // file callback.
            Action<string> fileAdded = filename =>
                {
                    var compareName = compareCaseSensitive ? filename : filename.ToUpper();
                    // An empty string among the endings matches every file. A null ending throws,
                    // in ToUpper or in EndsWith.
                    if (endings.Any(compareName.EndsWith))
                    {
                        files.Add(Path.GetFullPath(filename));
                    }
                };
            // The walk starts at the given path; Recurse decides whether subfolders are searched.
            var visitor = new FileSystemVisitor(path, fileAdded) { Recurse = recurse };

            Visit(visitor);
            // The list is in walk order, not sorted.
            return files;
        }

        /// <summary>
        /// Gets the last write time UTC.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <exception cref="System.ArgumentException">Cannot determine last write time (UTC) for empty or unassigned path.;path</exception>
        /// <exception cref="System.InvalidOperationException"></exception>
        public DateTime GetLastWriteTimeUtc(string path)
        {
            // A null or empty path is rejected here rather than reaching the does-not-exist error.
            if (string.IsNullOrEmpty(path))
                throw new ArgumentException("Cannot determine last write time (UTC) for empty or unassigned path.", "path");

            // Files are checked first; a path that names a folder falls through to the directory
            // branch.
            if (File.Exists(path))
                return File.GetLastWriteTimeUtc(path);

            if (Directory.Exists(path))
                return Directory.GetLastWriteTimeUtc(path);

            // Reached only when the path is neither an existing file nor an existing folder.
            throw new InvalidOperationException(string.Format("Failed to determine last write time (UTC) ('{0}' does not exist).", path));
        }

        /// <summary>
        /// Gets the file version.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <exception cref="System.ArgumentException">Cannot determine file version for empty or unassigned path.;path</exception>
        /// <exception cref="System.InvalidOperationException"></exception>
        public string GetFileVersion(string path)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentException("Cannot determine file version for empty or unassigned path.", "path");

            // A folder or a missing path both end in the error below. FileVersion is null when the
            // file has no version resource.
            if (File.Exists(path))
                return FileVersionInfo.GetVersionInfo(path).FileVersion;
            
            throw new InvalidOperationException(string.Format("Failed to determine file version ('{0}' does not exist).", path));
        }

        /// <summary>
        /// Deletes the specified full file name.
        /// </summary>
        /// <param name="fullFileName">Full name of the file.</param>
        public void Delete(string fullFileName)
        {
            // File.Delete does nothing when the file is missing, but throws when its folder is
            // missing.
            File.Delete(fullFileName);
        }
    }
}
