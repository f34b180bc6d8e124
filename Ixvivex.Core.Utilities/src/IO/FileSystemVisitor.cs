using System;

namespace Ixvivex.Core.Utilities.IO
{
    /// <summary>
    /// Visitor that hands each found path first to the constructor callback, then to the event.
    /// Recurse starts true and Abort starts false.
    /// </summary>
    public class FileSystemVisitor : IFileSystemVisitor
    {
        /// <summary>
        /// Occurs when file is found.
        /// </summary>
        public event EventHandler<FileFoundEventArgs> FileFound;
        
        /// <summary>
        /// Occurs when directory is found.
        /// </summary>
        public event EventHandler<DirectoryFoundEventArgs> DirectoryFound;
        
        readonly Action<string> m_DirectoryFound;
        readonly Action<string> m_FileFound;
        readonly string m_BasePath;
        bool m_Recurse = true;

        /// <summary>Initializes a new instance of the <see cref="T:FileSystemVisitor"/> class.</summary>
        /// <param name="basePath">The base path.</param>
        public FileSystemVisitor(string basePath)
        {
            m_BasePath = basePath;
        }

        /// <summary>Initializes a new instance of the <see cref="T:FileSystemVisitor"/> class.</summary>
        /// <param name="basePath">The base path.</param>
        /// <param name="fileFound">The file found.</param>
        public FileSystemVisitor(string basePath, Action<string> fileFound) : this(basePath)
        {
            // Only the file callback is set here, so the directory callback stays null and is
            // skipped.
            m_FileFound = fileFound;
        }

        /// <summary>Initializes a new instance of the <see cref="T:FileSystemVisitor"/> class.</summary>
        /// <param name="basePath">The base path.</param>
        /// <param name="fileFound">The file found.</param>
        /// <param name="directoryFound">The directory found.</param>
        public FileSystemVisitor(string basePath, Action<string> fileFound, Action<string> directoryFound) : this(basePath, fileFound)
        {
            m_DirectoryFound = directoryFound;
        }
        /// <summary>
        /// Gets the base path.
        /// </summary>
        /// <value>The base path.</value>
        public string BasePath { get { return m_BasePath; } }

        /// <summary>
        /// Gets or sets a value indicating whether [recurse].
        /// </summary>
        /// <value><c>true</c> if [recurse]; otherwise, <c>false</c>.</value>
        public bool Recurse { get { return m_Recurse; } set { m_Recurse = value; } }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IFileSystemVisitor"/> is abort.
        /// </summary>
        /// <value><c>true</c> if abort; otherwise, <c>false</c>.</value>
        public bool Abort { get; set; }

        /// <summary>
        /// Called when file is found.
        /// </summary>
        /// <param name="path">The path.</param>
        public void OnFileFound(string path)
        {
            // The constructor callback runs before FileFound subscribers; either one may be
            // absent.
            if (m_FileFound != null)
            {
                m_FileFound(path);
            }
            
            // Copied to a local so that a handler removed on another thread between the check and
            // the call cannot leave a null delegate to invoke.
            var temp = FileFound;
            if (temp != null)
            {
                temp(this, new FileFoundEventArgs(path));
            }
        }

        /// <summary>
        /// Called when directory is found.
        /// </summary>
        /// <param name="path">The path.</param>
        public void OnDirectoryFound(string path)
        {
            // Same order as for files: the callback first, then DirectoryFound.
            if (m_DirectoryFound != null)
            {
                m_DirectoryFound(path);
            }
            
            var temp = DirectoryFound;
            if (temp != null)
            {
                temp(this, new DirectoryFoundEventArgs(path));
            }
        }
    }
}
