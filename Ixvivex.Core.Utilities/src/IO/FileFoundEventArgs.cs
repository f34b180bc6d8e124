using System;

namespace Ixvivex.Core.Utilities.IO
{
    /// <summary>
    /// Class to handle FileFound Event
    /// </summary>
    public sealed class FileFoundEventArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor and never changed. The path is kept exactly as given, with
        /// no check for null or empty.
        /// </summary>
        readonly string m_DirectoryEntry;

        /// <summary>Initializes a new instance of the <see cref="T:FileFoundEventArgs" /> class.</summary>
        /// <param name="directoryEntry">The directory entry.</param>
        public FileFoundEventArgs(string directoryEntry)
        {
            m_DirectoryEntry = directoryEntry;
        }

        /// <summary>Gets the directory entry.</summary>
        /// <value>The directory entry.</value>
        public string DirectoryEntry { get { return m_DirectoryEntry; } }
    }
}
