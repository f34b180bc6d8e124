using System;
using System.IO;

namespace Vellalia.Common.Core
{
    /// <summary>
    /// Class for temporary directories
    /// </summary>
    public sealed class TemporaryDirectory : IDisposable
    {
        private readonly string m_FullName;
        private bool m_Disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemporaryDirectory"/> class.
        /// </summary>
        public TemporaryDirectory()
        {
            // GetTempFileName creates an empty file with a unique name; that file is replaced by a
            // directory of the same name so the path stays unique.
            m_FullName = Path.GetTempFileName();
            Create();
        }

        private void Create()
        {
            // The placeholder file must be removed first, or CreateDirectory fails on the existing
            // path.
            if (File.Exists(m_FullName))
                File.Delete(m_FullName);
            Directory.CreateDirectory(m_FullName);
        }

        /// <summary>
        /// Gets the full name of this directory.
        /// </summary>
        /// <value>The full name.</value>
        public string FullName
        {
            get { return m_FullName; }
        }


        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or
        /// resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Repeated Dispose calls do nothing.
            if (m_Disposed)
                return;
            try
            {
                Delete();
            }
            finally
            {
                // The object counts as disposed even if deletion throws, so a failed delete is not
                // retried by a later Dispose.
                m_Disposed = true;
            }
        }

        private void Delete()
        {
            if (File.Exists(m_FullName))
            {
                File.Delete(m_FullName);
            }
            if (Directory.Exists(m_FullName))
            {
                // Deletes recursively, including everything the caller stored in the folder.
                Directory.Delete(m_FullName, true);
            }
        }

        /// <summary>
        /// Recreates empty.
        /// </summary>
        public void RecreateEmpty()
        {
            // Removes the directory with its contents and creates it empty again at the same path.
            Delete();
            Create();
        }
    }
}
