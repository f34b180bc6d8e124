using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Internal;

namespace Vellalia.LiveLinks
{
    /// <summary>
    ///     Configuration for livelink service.
    /// </summary>
    public class LiveLinkServiceConfiguration
    {
        private readonly List<LiveLinkExtensionConfiguration> m_Extensions =
            new List<LiveLinkExtensionConfiguration>();

        /// <summary>
        /// Default strategy: links are tracked only after their first update attempt.
        /// </summary>
        private TrackExternalChangeStrategy m_TrackExternalChangeStrategy
            = TrackExternalChangeStrategy.AfterFirstUpdate;

        /// <summary>
        ///     Gets the extensions.
        /// </summary>
        public IEnumerable<LiveLinkExtensionConfiguration> Extensions
        {
            get { return m_Extensions; }
        }

        /// <summary>
        ///     Gets the config.
        /// </summary>
        /// <typeparam name="T">The type</typeparam>
        /// <param name="sourceType">The live link source type.</param>
        public T GetExtensionConfiguration<T>(LiveLinkSourceType sourceType) where T : LiveLinkExtensionConfiguration
        {
            // Single throws when no configuration is registered for the source type. The cast
            // throws when the registered one is not of type T.
            return (T) m_Extensions.Single(cfg => cfg.SourceType == sourceType);
        }

        /// <summary>
        ///     Adds extension configuration.
        /// </summary>
        public void AddExtensionConfiguration(LiveLinkExtensionConfiguration configuration)
        {
            // Source types are compared with LiveLinkSourceType equality, which is by Id. A second
            // configuration for the same Id is rejected here, before the service would reject it.
            if (m_Extensions.Any(candidate => candidate.SourceType == configuration.SourceType))
            {
                throw new InvalidOperationException(
                    $"Internal error: A livelink extension for source type '{configuration.SourceType.Id}' is already registered.");
            }

            m_Extensions.Add(configuration);
        }

        /// <summary>
        ///     Creates the feedback.
        /// </summary>
        /// <param name="log">The <see cref="ILog" />.</param>
        public virtual ILiveLinkFeedback CreateFeedback(ILog log)
        {
            return new SilentFeedback(log);
        }

        /// <summary>
        ///     Creates the editor.
        /// </summary>
        /// <param name="log">The <see cref="ILog" />.</param>
        /// <param name="service">The service.</param>
        public virtual ILiveLinkEditor CreateEditor(ILog log, ILiveLinkService service)
        {
            return new NullEditor();
        }

        /// <summary>
        ///     Creates the property editor.
        /// </summary>
        public virtual ILiveLinkPropertyEditor CreatePropertyEditor(ILog logProvider, ILiveLinkService service)
        {
            return new NullEditor();
        }

        /// <summary>
        ///     Gets a value indicating whether [supports external change tracker trigger].
        /// </summary>
        /// <value><c>true</c> if [supports external change tracker trigger]; otherwise, <c>false</c>.</value>
        public virtual bool SupportsExternalChangeTrackerTrigger
        {
            // When this stays false, the service never asks for a trigger and never subscribes to
            // tracker changes.
            get { return false; }
        }

        /// <returns>
        ///     <see cref="ITriggerExternalChangeTracker" />
        /// </returns>
        public virtual ITriggerExternalChangeTracker CreateExternalChangeTrackerTrigger()
        {
            // Called only when SupportsExternalChangeTrackerTrigger is true. Overrides that enable
            // it must return a trigger here.
            return null;
        }

        public TrackExternalChangeStrategy TrackExternalChangeStrategy
        {
            get { return m_TrackExternalChangeStrategy; }
            set { m_TrackExternalChangeStrategy = value; }
        }
    }
}
