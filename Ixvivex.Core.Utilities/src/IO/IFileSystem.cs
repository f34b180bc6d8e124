namespace Ixvivex.Core.Utilities.IO
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Defines an interface for file system operations.
    /// </summary>
    public interface IFileSystem
    {
        /// <summary>
        /// Determines whether the given file exists.
        /// </summary>
        /// <param name="fullFileName">The path to the file to check for existence.</param>
        /// <returns>
        /// <c>True</c> if the file exists, otherwise <c>False</c>.
        /// </returns>
        bool FileExists(string fullFileName);

        /// <summary>
        /// Gets the last write time using UTC.
        /// </summary>
        /// <param name="path">The path to get the last UTC write time for.</param>
        /// <returns>The last write time in UTC format.</returns>
        System.DateTime GetLastWriteTimeUtc(string path);

        /// <summary>
        /// Gets the version of the file as indicated by the file system. This is the version
        /// that can be gathered with Windows' Properties UI.
        /// </summary>
        /// <param name="path">The path to the file to get the file version from.</param>
        /// <returns>
        /// The file version as a string. <c>Null</c> if the file version cannot be determined, or an
        /// empty string if the file doesn't provide the requested information.
        /// </returns>
        string GetFileVersion(string path);

        /// <summary>
        /// Gets the size of a file.
        /// </summary>
        /// <param name="fullFileName">The path to the file to query for file size.</param>
        /// <returns>
        /// The size of the file in bytes, or -1 if the file doesn't exist.
        /// </returns>
        long GetFileSize(string fullFileName);

        /// <summary>
        /// Gets the name of the directory that the given path points to.
        /// </summary>
        /// <param name="path">The original path.</param>
        /// <returns>
        /// If <paramref name="path"/> is a directory, then the path will be retured; otherwise
        /// if <paramref name="path"/> is a file, then the directory that the file resides in will
        /// be returned.
        /// </returns>
        string GetDirectoryName(string path);

        /// <summary>
        /// Gets a collection of files under the specified path.
        /// </summary>
        /// <param name="path">The path to examine for files.</param>
        /// <returns>A collection of paths designating files.</returns>
        IEnumerable<string> GetFiles(string path);

        /// <summary>
        /// Gets a collection of files under the specified path using the search pattern as the filter.
        /// </summary>
        /// <param name="path">The path to examine for files.</param>
        /// <param name="filter">The search pattern to apply.</param>
        /// <returns>A collection of paths designating files.</returns>
        IEnumerable<string> GetFiles(string path, string filter);

        /// <summary>
        /// Gets a collection of directories under the specified path.
        /// </summary>
        /// <param name="path">The path to examine for directories.</param>
        /// <returns>A collection of paths designating directories.</returns>
        IEnumerable<string> GetDirectories(string path);

        /// <summary>
        /// Excecutes the provided <see cref="IFileSystemVisitor"/> instance's logic for each file and directory
        /// found within the visitor's given <see cref="IFileSystemVisitor.BasePath">path</see>.
        /// </summary>
        /// <param name="visitor">The file system visitor whose logic to execute for each file and directory found.</param>
        void Visit(IFileSystemVisitor visitor);

        /// <summary>
        /// Reads all lines from the specified file.
        /// </summary>
        /// <param name="path">The path of the file to read the lines from.</param>
        /// <returns>An array of strings that represent all read lines.</returns>
        string[] ReadAllLines(string path);

        /// <summary>
        /// Reads all text from the specified path and translates it using the specified encoding.
        /// </summary>
        /// <param name="fullFileName">The path of the file to read.</param>
        /// <param name="encoding">The encoding to use for the stream.</param>
        /// <returns>The read text.</returns>
        string ReadAllText(string fullFileName, Encoding encoding);

        /// <summary>
        /// Writes the specified text to the specified file.
        /// </summary>
        /// <param name="fullFileName">The target file.</param>
        /// <param name="text">The text to write.</param>
        void WriteAllText(string fullFileName, string text);

        /// <summary>
        /// Deletes the specified file.
        /// </summary>
        /// <param name="fullFileName">The path to the file to delete.</param>
        void Delete(string fullFileName);

        /// <summary>
        /// Determines whether the given path refers to an existing directory on disk.
        /// </summary>
        /// <param name="path">The path to test.</param>
        /// <returns>
        /// <c>True</c> when the path refers to an existing directory, otherwise <c>False</c>.
        /// </returns>
        bool DirectoryExists(string path);

        /// <summary>
        /// Creates a directory at the specified location.
        /// </summary>
        /// <param name="path">The path of the directory to create.</param>
        void CreateDirectory(string path);

        /// <summary>
        /// Opens a stream.
        /// </summary>
        /// <param name="path">The path of the file to open.</param>
        /// <param name="fileMode">One of the enumeration values that specifies how to open or create the file.</param>
        /// <param name="fileAccess">A value that specifies the operations that can be performed on the file.</param>
        /// <returns>The opened <see cref="Stream"/>.</returns>
        Stream OpenStream(string path, FileMode fileMode, FileAccess fileAccess);

        /// <summary>
        /// Gets a collection of files from the given path that end with any of the given
        /// file endings.
        /// </summary>
        /// <param name="path">The path to search for files.</param>
        /// <param name="recurse">
        /// A value determining whether a recursive search shall be performed or only the root folder shall be
        /// searched.
        /// </param>
        /// <param name="compareCaseSensitive">
        /// A value determining whether case sensitive comparision shall be performed for resolving building file
        /// extensions.
        /// </param>
        /// <param name="fileEndings">The file endings to search for.</param>
        /// <returns>The found files.</returns>
        IEnumerable<string> GetFilesWithEndings(
            string path, bool recurse, bool compareCaseSensitive, IEnumerable<string> fileEndings);
    }
}
