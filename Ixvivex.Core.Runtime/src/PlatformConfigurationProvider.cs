/*
 * Holds platform launch settings in memory: a string property dictionary, four string filter sets,
 * a list of bundle path configurations, the bundle path usage mode and the launchable name. The
 * collections are created once and exposed through getter-only properties, so callers change them
 * in place rather than replacing them, and bundle paths can only be added through AddBundlePath.
 */
#region Using Directives

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Ixvivex.Core.Runtime.Filters;

#endregion

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Provides a basic dictionary based implementation of <see cref="IPlatformConfigurationProvider"/>.
    /// </summary>
    public sealed class PlatformConfigurationProvider : IPlatformConfigurationProvider
    {
        #region Private Fields

        /// <summary>
        /// Uses the default string comparer, so keys are case-sensitive; Properties hands out this
        /// same instance.
        /// </summary>
        private readonly IDictionary<string, string> m_Properties = new Dictionary<string, string>();
        private readonly StringFilterSet m_AssemblyFilter = new StringFilterSet();
        private readonly StringFilterSet m_BundleFilter = new StringFilterSet();
        private readonly StringFilterSet m_ExtensionFilter = new StringFilterSet();
        private readonly StringFilterSet m_ExtensionPointFilter = new StringFilterSet();
        private readonly List<BundlePathConfiguration> m_BundlePaths = new List<BundlePathConfiguration>();

        #endregion

        #region Public Constructors

        public PlatformConfigurationProvider()
        {            
            // Set explicitly so that a new provider starts in the Default mode, whatever the
            // enum's zero value is.
            BundlePathUsage = BundlePathUsage.Default;
        }

        #endregion

        #region IPlatformConfigurationProvider Members

        public IDictionary<string, string> Properties
        {
            get { return m_Properties; }
        }

        public BundlePathUsage BundlePathUsage { get; set; }

        public string ApplicationLaunchable { get; set; }

        public StringFilterSet AssemblyFilter
        {
            get { return m_AssemblyFilter; }
        }

        public StringFilterSet BundleFilter
        {
            get { return m_BundleFilter; }
        }

        public StringFilterSet ExtensionFilter
        {
            get { return m_ExtensionFilter; }
        }

        public StringFilterSet ExtensionPointFilter
        {
            get { return m_ExtensionPointFilter; }
        }

        public IEnumerable<BundlePathConfiguration> BundlePaths
        {
            // Returns the backing list itself, so enumerations see paths added later; adding a
            // path while enumerating makes the list enumerator throw.
            get { return m_BundlePaths; }
        }

        #endregion

        #region Public Methods

        public void AddBundlePath(BundlePathConfiguration configuration)
        {
            // Appends in call order with no null or duplicate check, so a configuration added
            // twice appears twice.
            m_BundlePaths.Add(configuration);
        }

        #endregion
    }
}
