namespace Ixvivex.Core.Utilities.IO
{
    /// <summary>
    /// Defines an interface for a visitor that iterates over a file system directory and its contents.
    /// </summary>
    public interface IFileSystemVisitor
    {
        /// <summary>
        /// Gets the base path at which the file system traversal has to start.
        /// </summary>
        /// <value>
        /// The base path.
        /// </value>
        string BasePath { get; }

        /// <summary>
        /// Gets a value indicating whether recursive traversal of the file system hierarchy is requested.
        /// </summary>
        /// <value>
        /// <c>True</c> if sub directories shall be traversed, otherwise <c>False</c>.
        /// </value>
        bool Recurse { get; }

        /// <summary>
        /// Gets a value indicating whether file system traversal is supposed to finish.
        /// </summary>
        /// <value>
        /// <c>True</c> if file system traversal is supposed to be aborted, otherwise <c>False</c>.
        /// </value>
        bool Abort { get; }

        /// <summary>
        /// Called when a file was found.
        /// </summary>
        /// <param name="path">The path at which the file was found.</param>
        void OnFileFound(string path);

        /// <summary>
        /// Called when a directory was found.
        /// </summary>
        /// <param name="path">The path at which the directory was found.</param>
        void OnDirectoryFound(string path);
    }
}
