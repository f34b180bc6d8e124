/*
 * Immutable description of a product extension: a required id, a non-negative version and an
 * optional expiry date.
 */
using System;

namespace Vellalia.Updater
{
    public class ProductExtension
    {
        private readonly string m_Id;
        private readonly int m_Version;
        private readonly DateTime? m_ExpireDate;

        public ProductExtension(string id, int version)
        {
            // An empty id is rejected as well, also with ArgumentNullException.
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }
            // Zero is allowed; only negative versions are rejected.
            if (version < 0)
            {
                throw new ArgumentOutOfRangeException("version", "Version must not be less than 0.");
            }
            m_Id = id;
            m_Version = version;
        }

        /// <summary>
        /// Runs the same checks first; ExpireDate stays null when only the two-argument constructor
        /// is used.
        /// </summary>
        public ProductExtension(string id, int version, DateTime expireDate):this(id, version)
        {
            m_ExpireDate = expireDate;
        }

        public string Id
        {
            get { return m_Id; }
        }

        public int Version
        {
            get { return m_Version; }
        }

        public DateTime? ExpireDate
        {
            get { return m_ExpireDate; }
        }
    }
}
