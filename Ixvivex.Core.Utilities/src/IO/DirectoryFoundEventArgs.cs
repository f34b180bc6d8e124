/*
 * Event data carrying one directory string, fixed at construction and exposed read-only through
 * Directory.
 */
using System;

namespace Ixvivex.Core.Utilities.IO
{
    public sealed class DirectoryFoundEventArgs : EventArgs
    {
        readonly string m_Directory;

        public DirectoryFoundEventArgs(string directory)
        {
            m_Directory = directory;
        }

        public string Directory
        {
            get { return m_Directory; }
        }
    }
}
