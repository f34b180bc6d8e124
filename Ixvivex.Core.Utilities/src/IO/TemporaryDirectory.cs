using System.IO;

namespace Ixvivex.Core.Utilities.IO
{
    /// <summary>
    /// Class to represent temporary directory
    /// </summary>
    public sealed class TemporaryDirectory : System.IDisposable
    {
        readonly string m_FullName;
        bool m_Disposed;

        /// <summary>Initializes a new instance of the <see cref="T:TemporaryDirectory" /> class.</summary>
        public TemporaryDirectory()
        {
            // GetTempFileName creates an empty file with a unique name in the temp folder. The
            // folder reuses that name, so the file has to go first.
            m_FullName = Path.GetTempFileName();
            Create();
        }

        private void Create()
        {
            if (File.Exists(m_FullName))
                File.Delete(m_FullName);

            Directory.CreateDirectory(m_FullName);
        }

        /// <summary>
        /// Gets the full name.
        /// </summary>
        /// <value>The full name.</value>
        public string FullName { get { return m_FullName; } }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // A second Dispose does nothing. The flag is set even if deletion throws, so a failed
            // delete is not tried again.
            if (m_Disposed)
                return;

            try
            {
                Delete();
            }
            finally
            {
                m_Disposed = true;
            }
        }

        private void Delete()
        {
            if (File.Exists(m_FullName))
                File.Delete(m_FullName);

            if (Directory.Exists(m_FullName))
                Directory.Delete(m_FullName, true);
        }

        /// <summary>
        /// Recreates empty.
        /// </summary>
        public void RecreateEmpty()
        {
            // Removes the folder with everything in it, then makes it again under the same name.
            Delete();
            Create();
        }

    }
}
