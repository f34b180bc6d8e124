#region Using Directives

using System;
using Ixvivex.Core.Utilities;

#endregion

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Represents a custom attribute bundle
    /// </summary>
    public class BundleBoundAttribute : ConfiguredDescribedNamedIdentifiableAttribute
    {
        readonly string m_BundleId;

        /// <summary>
        /// Initializes a new instance of the <see cref="BundleBoundAttribute"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="bundleId">The bundle id.</param>
        /// <exception cref="ArgumentNullException">if <paramref name="id"/> or <paramref name="bundleId"/> are null</exception>
        /// <exception cref="ArgumentException">if <paramref name="id"/> or <paramref name="bundleId"/> are empty strings</exception>
        protected BundleBoundAttribute([NotNull] string id, [NotNull] string bundleId)
            : base(id)
        {
            // Null or empty bundle ids are rejected with StringArgumentException, so BundleId,
            // assigned only here, is never null or empty.
            if (string.IsNullOrEmpty(bundleId))
            {
                throw new StringArgumentException("bundleId");
            }
            m_BundleId = bundleId;
        }

        /// <summary>
        /// Gets the bundle id.
        /// </summary>
        /// <value>The bundle id.</value>
        [NotNull]
        public string BundleId
        {
            get { return m_BundleId; }
        }
    }
}
