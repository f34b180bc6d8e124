#region Using Directives
#endregion

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Null object implementation of <see cref="IStatusService"/>.
    /// </summary>
    public sealed class NullStatusService : IStatusService
    {
        /// <summary>
        /// Created eagerly, so Instance is never null.
        /// </summary>
        private static readonly NullStatusService m_Instance = new NullStatusService();

        /// <summary>
        /// Gets the singleton instance of the <see cref="NullStatusService"/> class.
        /// </summary>
        public static NullStatusService Instance { get { return m_Instance; } }

        #region IStatusService Members

        /// <summary>
        /// Does nothing, so callers need no null check when no status service exists.
        /// </summary>
        public void HandleStatus(IStatus status)
        {
        }

        /// <summary>
        /// Registration is ignored, so a later RemoveHandler has nothing to remove.
        /// </summary>
        public void AddHandler(string id, string name, string description, string priority, string implementation)
        {
        }

        /// <summary>
        /// Same as above for handlers given as instances.
        /// </summary>
        public void AddHandler(string id, string name, string description, string priority, IStatusHandler instance)
        {
        }

        /// <summary>
        /// Does nothing, even for an unknown id.
        /// </summary>
        public void RemoveHandler(string id)
        {
        }
        #endregion
    }
}
