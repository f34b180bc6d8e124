/*
 * Holds the outcome of one update check: the main product's status, the running and latest
 * versions, and one status per product extension. CombinedStatus merges all these statuses without
 * duplicates. QueryStatus then picks from them the status with the highest numeric IusStatus
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalia.Updater
{
    public class UpdateStatusResult : IUpdateStatusResult
    {
        private readonly IDictionary<ProductExtension, IusStatus> m_ProductExtensionUpdateStatus;

        public UpdateStatusResult()
        {
            // The status is ClientError until a check sets it, so an unfilled result reads as a
            // failed check.
            ProductUpdateStatus = IusStatus.ClientError;
            m_ProductExtensionUpdateStatus = new Dictionary<ProductExtension, IusStatus>();
        }

        public UpdateStatusResult(IusStatus productUpdateStatus, IDictionary<ProductExtension, IusStatus> productExtensionUpdateStatus)
        {
            if (productExtensionUpdateStatus == null) throw new ArgumentNullException("productExtensionUpdateStatus");

            ProductUpdateStatus = productUpdateStatus;
            // The given dictionary is kept as is, not copied, so later changes made by the caller
            // show up in this result.
            m_ProductExtensionUpdateStatus = productExtensionUpdateStatus;
        }

        public IusStatus ProductUpdateStatus { get; set; }

        public Version ExeVersion { get; set; }

        public Version LatestProductVersion { get; set; }

        public IDictionary<ProductExtension, IusStatus> ProductExtensionUpdateStatus { get { return m_ProductExtensionUpdateStatus; } }

        /// <summary>
        /// Gets the most important status of all available version types.
        /// </summary>
        public IusStatus QueryStatus
        {
            get
            {
                var statii = CombinedStatus.ToList();
                // Walks every defined IusStatus from the largest numeric value down and returns
                // the first one present, so the result depends on the enum's numbering; the
                // fallback is reached only if no combined status is a defined member.
                foreach (var statusValue in Enum.GetValues(typeof(IusStatus)).Cast<int>().OrderByDescending(i => i))
                {
                    var status = (IusStatus) statusValue;
                    if (statii.Any(s => s == status))
                        return status;
                }
                return IusStatus.UnknownServerResponse;
            }
        }

        /// <summary>
        /// Returns the statuses of the main software product and of all product extensions.
        /// </summary>
        public IEnumerable<IusStatus> CombinedStatus { get { return m_ProductExtensionUpdateStatus.Values.Union(new[] { ProductUpdateStatus }); } }
    }
}
